/*
 * Deactivates every object in Gos, then activates one chosen at random.
 */
using UnityEngine;

public class RandomGO : MonoBehaviour
{

	public GameObject[] Gos;
	void Start ()
	{
		for (int i = 0; i < Gos.Length; i++) {
			Gos[i].SetActive(false);
		}
		Gos[Random.Range(0,Gos.Length)].SetActive(true);
	}

}

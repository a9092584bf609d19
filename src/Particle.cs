/*
 * Animates a UI particle in two phases. Without a Target, or during its first half second, it
 * moves along its own up axis at a speed that decays toward Speed/20, and without a Target it also
 * falls under growing gravity. After 0.5 seconds with a Target, it flies straight to the Target at
 * Speed*100 units per second. Alpha drops by 0.5 per second, so from full it deactivates after
 * about 1.9 seconds. Reset must run before Update, because Tr is assigned only there.
 */
using UnityEngine;
using UnityEngine.UI;

public class Particle : MonoBehaviour
{
	public Image img;
	[HideInInspector]
	public RectTransform Tr;
	Color col;
	public float Speed = 2;
	public Transform Target;
	float ExplosionTime;
	float GravityFloat;
	float SpeedFloat;
	bool FirstSetupDone;

	void Awake ()
	{
		FirstSetup();
	}

	void FirstSetup ()
	{
		if (!FirstSetupDone) {
			FirstSetupDone = true;
			img = GetComponent<Image>();
			SpeedFloat = Speed;
		}
	}

	public void Reset ()
	{
		if (img == null) {
			FirstSetup();
		}
		Tr = GetComponent<RectTransform>();
		col = img.color;
		col.a = 1;
		img.color = col;
		ExplosionTime = 0;
		GravityFloat = 0;
		SpeedFloat = Speed;
	}

	public void Disable ()
	{
		Tr.eulerAngles = Vector3.zero;
		gameObject.SetActive(false);
	}

	void Update ()
	{
		//If there not target, fall along the y axis (checking the rotation and going at that direction)
		ExplosionTime += Time.deltaTime;
		if (ExplosionTime > 0.5f && Target != null) {
			Tr.position = Vector3.MoveTowards( Tr.position, Target.position, Speed * 100 * Time.deltaTime );
		} else {
			SpeedFloat -= Time.deltaTime;
			// With Speed 2, SpeedFloat falls from 2 to its floor of 0.1 over 1.9 seconds.
			if (SpeedFloat < Speed / 20) {
				SpeedFloat = Speed / 20;
			}
			Tr.Translate( Vector3.up * ( SpeedFloat * 100 ) * Time.deltaTime );
			//Gravity.
			if (Target == null) {
				GravityFloat += Time.deltaTime * 25;
				Tr.position = new Vector3( Tr.position.x, Tr.position.y - GravityFloat, Tr.position.z );
			}
		}
		col = img.color;
		col.a -= Time.deltaTime / 2;
		img.color = col;
		if (col.a < 0.05f) {
			Disable();
		}
	}
}

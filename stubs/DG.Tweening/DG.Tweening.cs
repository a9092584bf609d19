// Stand-in for the tweening library (DG.Tweening): the scripts only name it in `using` lines.
namespace DG.Tweening { }

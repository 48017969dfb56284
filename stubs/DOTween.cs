// Stand-in for DOTween: only its namespace, which the scripts name in using lines and no line uses.
namespace DG.Tweening { }

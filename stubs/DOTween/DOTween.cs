// Stand-in for the tween library (DG.Tweening): the code only imports its namespace.
namespace DG.Tweening
{
}

// Named by "using GAME;" lines; holds nothing they use.
namespace GAME
{
}

// Named by "using Util;" lines; holds nothing they use.
namespace Util
{
}

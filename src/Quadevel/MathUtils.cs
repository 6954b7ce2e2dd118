/*
 * Declares a class with only a public parameterless constructor.
 */
namespace Quadevel
{
	public class MathUtils
	{
		public MathUtils ()
		{
		}
	}
}

/*
 * Holds a public, mutable integer x and y pair.
 */
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using Advexp;

namespace Quadevel
{
    public struct Vector2
	{
        public int x;
        public int y;
	}   
}

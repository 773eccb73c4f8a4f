/*
 * Lists cell kinds: Empty, the seven tetromino letters, and a Shadow marker.
 */
namespace Tetris
{
	internal enum Tetra
	{
		Empty,
		I,
		J,
		L,
		O,
		S,
		T,
		Z,
		Shadow
	}
}

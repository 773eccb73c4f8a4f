/*
 * Lists the three movement values Left, Right and Down, with no rotation value.
 */
namespace Tetris
{
	internal enum Movement
	{
		Left,
		Right,
		Down
	}
}

/*
 * Names the two layout orientations that ScoreBoard checks to place and rotate its panel.
 */
namespace Tetris
{
	internal enum Direction
	{
		Vertical,
		Horizontal
	}
}

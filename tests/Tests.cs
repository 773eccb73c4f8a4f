/*
 * Plays a Game without a window through moves, landing, turns, line clears, game over and drawing.
 * It prints a line per check and returns the failure count as the exit code.
 */
using System;
using System.Drawing;

namespace Tetris
{
	/// <summary>
	/// Plays a Game as MainForm does and checks each job.
	/// </summary>
	internal static class Tests
	{
		/// <summary>
		/// Index 0 counts passes, index 1 failures.
		/// </summary>
		private static int[] _counts = new int[ 2 ];

		private static void Check( bool ok, string job )
		{
			_counts[ ok ? 0 : 1 ]++;
			Console.WriteLine( ( ok ? "ok: " : "FAILED: " ) + job );
		}

		private static bool Drawn( Bitmap bitmap, int x, int y, Tetra kind )
		{
			return bitmap.GetPixel( x, y ).ToArgb( ) == ( (SolidBrush)Game.Colors[ (int)kind ] ).Color.ToArgb( );
		}

		private static int Main( )
		{
			Game game = new Game( );
			Shape next = game.Next;
			game.Current = new Shape( game, Tetra.I, 0, 19 );
			Check( !game.Move( Movement.Left ) && game.Move( Movement.Right ), "a wall stops a move" );
			Check( !game.Move( Movement.Down ) && game.Cells[ 1, 19 ] == Tetra.I && game.Current.Kind == next.Kind && game.Next != next, "a blocked step down lands, the next enters" );

			Shape i = new Shape( game, Tetra.I, 3, 18 );
			game.Current = i;
			game.Turn( );
			bool blocked = game.Current == i;
			game.Current = new Shape( game, Tetra.O, 3, 5 );
			game.Turn( );
			Check( blocked && game.Current.Cubes[ 0 ] == new Point( 4, 5 ), "a blocked turn is refused, O stays" );

			game = new Game( );
			for ( int n = 0; n < 36; n++ )
			{
				// Fills columns 1 to 9 of rows 16 to 19, leaving column 0 open; n = 35 gives
				// column 9, row 19.
				game.Cells[ 1 + n % 9, 16 + n / 9 ] = Tetra.J;
			}
			// With four rows cleared, this Z cell should fall from row 15 to row 19.
			game.Cells[ 5, 15 ] = Tetra.Z;
			game.ScoreBoard.Lines = 6;
			game.Current = new Shape( game, Tetra.I, -1, 1 );
			game.Turn( );
			game.Drop( );
			Check( game.Cells[ 5, 19 ] == Tetra.Z && game.Cells[ 5, 18 ] == Tetra.Empty, "turn, drop, full rows clear" );
			Check( game.ScoreBoard.Lines == 10 && game.ScoreBoard.Score == 1200 && game.ScoreBoard.Level == 2 && game.Interval == 900, "lines, score, level, timer" );

			// The check expects the piece entering after this drop to find no room.
			game.Cells[ 4, 0 ] = game.Cells[ 4, 1 ] = Tetra.T;
			game.Drop( );
			bool over = game.Over;
			game.NewGame( );
			Check( over && !game.Over && game.Cells[ 5, 19 ] == Tetra.Empty && game.ScoreBoard.Score == 0, "game over, then a new game" );

			Bitmap bitmap = new Bitmap( 300, 300 );
			game.SetBounds( 240, 300 );
			game.Render( Graphics.FromImage( bitmap ) );
			Point p = game.Current.Cubes[ 0 ];
			// At cube size 15, p * 15 + 7 is the middle of the cube.
			Check( Drawn( bitmap, p.X * 15 + 7, p.Y * 15 + 7, game.Current.Kind ), "portrait: a piece on its cells" );
			game.SetBounds( 300, 240 );
			game.Render( Graphics.FromImage( bitmap ) );
			p = game.Next.Cubes[ 0 ];
			// On its side, cell (x, y) is drawn at ((19 − y) × 15, x × 15).
			Check( game.Direction == Direction.Horizontal && Drawn( bitmap, ( 19 - p.Y ) * 15 + 7, p.X * 15 + 7, game.Next.Kind ), "landscape: next piece in its box" );

			Console.WriteLine( _counts[ 0 ] + " passed, " + _counts[ 1 ] + " failed" );
			return _counts[ 1 ];
		}
	}
}

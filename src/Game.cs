/*
 * Keeps a 10 by 20 well of cell kinds plus the falling and previewed pieces, and moves, turns and
 * drops the falling piece. A landing writes its cubes into Cells, clears full rows, scores them
 * and calls Enter. Enter shifts the preview into the well and sets Over when it has no room.
 * SetBounds sets the cube size and orientation that every draw uses.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Tetris
{
	/// <summary>
	/// The game: a well of Tetra cells, the falling piece, the next one and the score board.
	/// </summary>
	internal class Game
	{
		public const int Columns = 10;
		public const int Rows = 20;
		internal static readonly Brush[] Colors = { Brushes.Black, Brushes.Cyan, Brushes.Blue, Brushes.Orange, Brushes.Yellow, Brushes.Lime, Brushes.Purple, Brushes.Red, Brushes.DimGray };
		private Random _random = new Random( );

		public Game( )
		{
			ScoreBoard = new ScoreBoard( this );
			NewGame( );
		}

		public Tetra[ , ] Cells { get; set; }
		public Shape Current { get; set; }
		public Shape Next { get; set; }
		public ScoreBoard ScoreBoard { get; }
		public Direction Direction { get; set; }
		public int CubeSize { get; set; }
		public bool Over { get; set; }
		public readonly Brush BlackBrush = Brushes.Black, WhiteBrush = Brushes.White;

		public int Interval
		{
			// Starts at 1000 ms on level 1 and loses 100 ms a level, down to a floor of 100 ms
			// from level 10 on.
			get { return Math.Max( 100, 1100 - 100 * ScoreBoard.Level ); }
		}

		// A GDI+ font carries no angle: this is the plain font of that name and size.
		public static Font CreateRotatedFont( Graphics graphics, string name, int angle, float size )
		{
			return new Font( name, size );
		}

		public void NewGame( )
		{
			Cells = new Tetra[ Columns, Rows ];
			ScoreBoard.Initialize( );
			Next = NewShape( );
			Enter( );
		}

		private Shape NewShape( )
		{
			return new Shape( this, (Tetra)_random.Next( 1, 8 ), 11, 7 );
		}

		private void Enter( )
		{
			// Moves the preview piece, built at column 11, row 7, by (-8, -7), so its origin sits
			// at column 3 of row 0.
			Current = Next.Moved( 3 - 11, -7 );
			Next = NewShape( );
			Over = !Fits( Current );
		}

		private bool Fits( Shape shape )
		{
			return Array.TrueForAll( shape.Cubes, p => p.X >= 0 && p.X < Columns && p.Y >= 0 && p.Y < Rows && Cells[ p.X, p.Y ] == Tetra.Empty );
		}

		public bool Move( Movement movement )
		{
			Shape moved = movement == Movement.Down ? Current.Moved( 0, 1 ) : Current.Moved( movement == Movement.Left ? -1 : 1, 0 );
			if ( Fits( moved ) )
			{
				Current = moved;
				return true;
			}
			if ( movement == Movement.Down )
			{
				Land( );
			}
			return false;
		}

		public void Turn( )
		{
			Shape turned = Current.Turned( );
			if ( Current.Kind != Tetra.O && Fits( turned ) )
			{
				Current = turned;
			}
		}

		public void Drop( )
		{
			Current = Landing( );
			// The step below the landing spot never fits, so this Move always lands the piece and
			// brings in the next one.
			Move( Movement.Down );
		}

		private Shape Landing( )
		{
			Shape shape = Current;
			while ( Fits( shape.Moved( 0, 1 ) ) )
			{
				shape = shape.Moved( 0, 1 );
			}
			return shape;
		}

		private void Land( )
		{
			foreach ( Point p in Current.Cubes )
			{
				Cells[ p.X, p.Y ] = Current.Kind;
			}
			int cleared = 0;
			// Rows are scanned top down. A cleared row takes the row above, which was already
			// checked, so no row needs a second look.
			for ( int y = 0; y < Rows; y++ )
			{
				int x = 0;
				while ( x < Columns && Cells[ x, y ] != Tetra.Empty )
				{
					x++;
				}
				if ( x == Columns )
				{
					cleared++;
					for ( int row = y; row >= 0; row-- )
					{
						for ( x = 0; x < Columns; x++ )
						{
							Cells[ x, row ] = row > 0 ? Cells[ x, row - 1 ] : Tetra.Empty;
						}
					}
				}
			}
			// Uses the level from before this landing: four rows at level 1 give 1200.
			ScoreBoard.Score += new[] { 0, 40, 100, 300, 1200 }[ cleared ] * ScoreBoard.Level;
			ScoreBoard.Lines += cleared;
			ScoreBoard.Level = 1 + ScoreBoard.Lines / 10;
			Enter( );
		}

		public void SetBounds( int width, int height )
		{
			// Fits 20 cubes along the long side and 16 along the short one; 240 by 300 gives
			// min(15, 15) = 15.
			CubeSize = Math.Min( Math.Max( width, height ) / Rows, Math.Min( width, height ) / 16 );
			int well = Columns * CubeSize;
			Direction = width > height ? Direction.Horizontal : Direction.Vertical;
			if ( Direction == Direction.Vertical )
			{
				ScoreBoard.SetBounds( well, 0, width - well, height );
			}
			else
			{
				ScoreBoard.SetBounds( 0, well, width, height - well );
			}
		}

		public void Draw3D( Graphics graphics, Rectangle r, bool raised )
		{
			ControlPaint.DrawBorder3D( graphics, r, raised ? Border3DStyle.Raised : Border3DStyle.Sunken );
		}

		public void DrawCube( Graphics graphics, int x, int y, Tetra kind )
		{
			Rectangle r = new Rectangle( x * CubeSize, y * CubeSize, CubeSize, CubeSize );
			if ( Direction == Direction.Horizontal )
			{
				// On its side, the well's bottom row runs down the left edge: cell (0, 19) is
				// drawn at the top left.
				r.Location = new Point( ( Rows - 1 - y ) * CubeSize, r.X );
			}
			graphics.FillRectangle( Colors[ (int)kind ], r );
			Draw3D( graphics, r, true );
		}

		public void Render( Graphics graphics )
		{
			for ( int x = 0; x < Columns; x++ )
			{
				for ( int y = 0; y < Rows; y++ )
				{
					DrawCube( graphics, x, y, Cells[ x, y ] );
				}
			}
			// Drawn after the cells and before the falling piece, so the piece covers its shadow
			// where they meet.
			foreach ( Point p in Landing( ).Cubes )
			{
				DrawCube( graphics, p.X, p.Y, Tetra.Shadow );
			}
			Current.Render( graphics );
			ScoreBoard.Render( graphics );
		}
	}
}

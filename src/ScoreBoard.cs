/*
 * Draws a side panel that shows the next piece and the lines, score and level counters, laid out
 * by the game's Direction. Outside code sets the counters through the properties, and Initialize
 * resets them. Render creates the brush, string formats and font the first time it is called after
 * construction or SetBounds. In the vertical layout the preview sits near the top and the counters
 * sit in a box at the bottom. In the horizontal layout the counters take a 48-pixel column on the
 * left, drawn with a font rotated 270 degrees.
 */
using System.Drawing;

namespace Tetris
{
	internal class ScoreBoard
	{
		private Rectangle _bounds;
		private Game _game;
		private Font _font;
		private Brush _background;
		private int _lines;
		private int _score;
		/// <summary>
		/// Starts at 1 and Initialize sets it back to 1, so level never reads 0 before play.
		/// </summary>
		private int _level = 1;
		private StringFormat _format;
		private StringFormat _formatNumbers;

		public ScoreBoard( Game game )
		{
			_game = game;
			Initialize( );
		}

		public int Level
		{
			get { return _level; }
			set { _level = value; }
		}

		public int Lines
		{
			get { return _lines; }
			set { _lines = value; }
		}

		public int Score
		{
			get { return _score; }
			set { _score = value; }
		}

		private void DrawNextShape( Graphics graphics )
		{
			if ( _game.Next != null )
			{
				Rectangle r;
				if ( _game.Direction == Direction.Vertical )
				{
					// The preview box starts five cubes down, using _bounds.X but not _bounds.Y;
					// with CubeSize 20 it spans y 100 to 220.
					r = new Rectangle( _bounds.X, 5 * _game.CubeSize, _bounds.Width, 6 * _game.CubeSize );
				}
				else
				{
					// The preview box is pushed nine cubes plus 5 pixels right of the panel's left
					// edge, so with CubeSize 20 it starts at X + 185.
					r = new Rectangle(	_bounds.X + 9 * _game.CubeSize + 5, 
										_bounds.Y, 
										6 * _game.CubeSize, 
										_bounds.Height );
				}
				graphics.FillRectangle( _game.BlackBrush, r );
				_game.Draw3D( graphics, r, false );
				graphics.DrawString( "Next", _font, _game.WhiteBrush, r, _format );
				// The next piece is rendered after the frame and label so it is drawn on top of
				// them.
				_game.Next.Render( graphics );
			}
		}

		private void DrawScore( Graphics graphics )
		{
			Rectangle r;
			if ( _game.Direction == Direction.Vertical )
			{
				r = new Rectangle(	_bounds.X + 2, 
									_bounds.Bottom - 50, 
									_bounds.Width - 4, 
									48 );
			}
			else
			{
				r = new Rectangle( _bounds.X + 2, _bounds.Y + 2, 48, _bounds.Height - 4 );
			}
			graphics.FillRectangle( _game.WhiteBrush, r );
			_game.Draw3D( graphics, r, false );
			if ( _game.Direction == Direction.Vertical )
			{
				// The three counters are stacked 14 pixels apart inside the 48-pixel-high box.
				graphics.DrawString( "Ln:" + _lines, _font, _game.BlackBrush, r.X + 2, r.Y + 2 );
				graphics.DrawString( "S:" + _score, _font, _game.BlackBrush, r.X + 2, r.Y + 2 + 14 );
				graphics.DrawString( "Level:" + _level, _font, _game.BlackBrush, r.X + 2, r.Y + 2 + 28 );
			}
			else
			{
				// These boxes use fixed x values 48, 36 and 24, not the panel's X, so with the
				// rotated font each counter reads as its own column 12 pixels apart.
				Rectangle t = new Rectangle( 48, _bounds.Y + 10, 50, 50 );
				graphics.DrawString( "Level:" + _level, _font, _game.BlackBrush, t, _formatNumbers );
				t = new Rectangle( 36, _bounds.Y + 10, 50, 50 );
				graphics.DrawString( "S:" + _score, _font, _game.BlackBrush, t, _formatNumbers );
				t = new Rectangle( 24, _bounds.Y + 10, 50, 50 );
				graphics.DrawString( "Ln:" + _lines, _font, _game.BlackBrush, t, _formatNumbers );
			}
		}

		public void Render( Graphics graphics )
		{
			// Init the background brush
			if ( _background == null )
			{
				_background = new SolidBrush( Color.DarkGray );
			}

			// Fill the background
			graphics.FillRectangle( _background, _bounds );

			// Draw 3D
			_game.Draw3D( graphics, _bounds, true );

			// Init the string format
			if ( _format == null )
			{
				// Direction is only read when the format is first built, so a later layout change
				// takes effect only after SetBounds clears _format.
				if ( _game.Direction == Direction.Vertical )
				{
					_format = new StringFormat( );
					_format.Alignment = StringAlignment.Center;
					_format.LineAlignment = StringAlignment.Far;
				}
				else
				{
					_format					= new StringFormat( );
					_format.Alignment		= StringAlignment.Center;
					_format.LineAlignment	= StringAlignment.Center;
					_formatNumbers			= new StringFormat( StringFormatFlags.NoWrap | StringFormatFlags.NoClip );
				}
			}

			// Init the font
			if ( _font == null )
			{
				if ( _game.Direction == Direction.Vertical )
				{
					_font = new Font( "Tahoma", 9.0f, FontStyle.Regular );
				}
				else
				{
					_font = Game.CreateRotatedFont( graphics, "Tahoma", 270, 10.0f );
				}
			}

			// Draw the next shape
			DrawNextShape( graphics );

			// Draw the score
			DrawScore( graphics );
		}

		public void SetBounds( int x, int y, int width, int height )
		{
			_bounds = new Rectangle( x, y, width, height );
			// The old GDI objects are disposed before the references are dropped, so rebuilding
			// them does not leak handles.
			_font?.Dispose( );
			_format?.Dispose( );
			_formatNumbers?.Dispose( );
			// Clearing these makes the next Render rebuild them for the new bounds.
			_font = null;
			_format = null;
		}

		/// <summary>
		/// The constructor calls this, so a new board starts at zero lines, zero score and level 1.
		/// </summary>
		internal void Initialize( )
		{
			_lines = 0;
			_score = 0;
			_level = 1;
		}
	}
}

/*
 * Shows a Game in a double-buffered window and steps the piece down on a timer paced by the level.
 * It turns arrow keys and space into moves; each handled input repaints, and a game over restarts
 * the game.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Tetris
{
	/// <summary>
	/// The window: paints the game, steps the piece down on a timer and takes the keys.
	/// </summary>
	internal class MainForm : Form
	{
		private Game _game = new Game( );
		private Timer _timer = new Timer( );

		public MainForm( )
		{
			Text = "Tetris";
			DoubleBuffered = true;
			ClientSize = new Size( 240, 300 );
			// Each tick acts as Down, then rereads the interval, so a level gained on this step
			// speeds up the next tick.
			_timer.Tick += delegate { Play( Keys.Down ); _timer.Interval = _game.Interval; };
			_timer.Interval = _game.Interval;
			_timer.Start( );
		}

		[STAThread]
		private static void Main( )
		{
			Application.Run( new MainForm( ) );
		}

		protected override void OnResize( EventArgs e )
		{
			base.OnResize( e );
			_game.SetBounds( ClientSize.Width, ClientSize.Height );
			Invalidate( );
		}

		protected override void OnPaint( PaintEventArgs e )
		{
			_game.Render( e.Graphics );
		}

		protected override bool ProcessCmdKey( ref Message msg, Keys keyData )
		{
			// A handled key stops here.
			return Play( keyData ) || base.ProcessCmdKey( ref msg, keyData );
		}

		private bool Play( Keys key )
		{
			switch ( key )
			{
				case Keys.Left: _game.Move( Movement.Left ); break;
				case Keys.Right: _game.Move( Movement.Right ); break;
				case Keys.Down: _game.Move( Movement.Down ); break;
				case Keys.Up: _game.Turn( ); break;
				case Keys.Space: _game.Drop( ); break;
				default: return false;
			}
			Invalidate( );
			if ( _game.Over )
			{
				// No ticks run while the message box is open.
				_timer.Stop( );
				MessageBox.Show( "Game over" );
				_game.NewGame( );
				_timer.Start( );
			}
			return true;
		}
	}
}

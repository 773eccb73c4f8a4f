using System;
using System.Drawing;

namespace Tetris
{
	/// <summary>
	/// A piece: its kind and the cells of its four cubes; a turn goes round the second cube.
	/// </summary>
	internal class Shape
	{
		// Four x,y digit pairs a kind, from I to Z.
		private const string Layouts = "00102030001101212011012110201121101120011011012100111021";
		private Game _game;

		public Shape( Game game, Tetra kind, int x, int y )
		{
			_game = game;
			Kind = kind;
			int j = ( (int)kind - 1 ) * 8;
			Cubes = Array.ConvertAll( new[] { 0, 2, 4, 6 }, i => new Point( x + Layouts[ j + i ] - '0', y + Layouts[ j + i + 1 ] - '0' ) );
		}

		public Tetra Kind { get; private set; }
		public Point[] Cubes { get; private set; }

		private Shape Map( Converter<Point, Point> map )
		{
			Shape shape = (Shape)MemberwiseClone( );
			shape.Cubes = Array.ConvertAll( Cubes, map );
			return shape;
		}

		public Shape Moved( int dx, int dy )
		{
			return Map( p => new Point( p.X + dx, p.Y + dy ) );
		}

		public Shape Turned( )
		{
			Point c = Cubes[ 1 ];
			return Map( p => new Point( c.X + c.Y - p.Y, c.Y - c.X + p.X ) );
		}

		public void Render( Graphics graphics )
		{
			foreach ( Point p in Cubes )
			{
				_game.DrawCube( graphics, p.X, p.Y, Kind );
			}
		}
	}
}

// Stand-in for the J# class library (vjslib) types java.awt.Color, Component, Container and
// Rectangle, which no registry serves (the code keeps colours and bounds as values, and walks up
// component parents).
namespace java.awt
{
	[System.Serializable]
	public class Color : java.io.Serializable
	{
		public static readonly Color red = new Color(255, 0, 0);
		public static readonly Color black = new Color(0, 0, 0);
		public static readonly Color blue = new Color(0, 0, 255);
		public static readonly Color gray = new Color(128, 128, 128);

		private readonly int value;

		public Color(int r, int g, int b)
		{
			if (r < 0 || r > 255 || g < 0 || g > 255 || b < 0 || b > 255)
				throw new java.lang.IllegalArgumentException("Color parameter outside of expected range");
			value = (255 << 24) | (r << 16) | (g << 8) | b;
		}

		public virtual int getRed() { return (value >> 16) & 0xFF; }
		public virtual int getGreen() { return (value >> 8) & 0xFF; }
		public virtual int getBlue() { return value & 0xFF; }
		public virtual int getRGB() { return value; }

		public override bool Equals(object obj)
		{
			Color c = obj as Color;
			return c != null && c.value == value;
		}

		public override int GetHashCode()
		{
			return value;
		}

		public override string ToString()
		{
			return "java.awt.Color[r=" + getRed() + ",g=" + getGreen() + ",b=" + getBlue() + "]";
		}
	}

	public abstract class Component
	{
		internal Container parent;

		protected Component()
		{
		}

		public virtual Container getParent()
		{
			return parent;
		}
	}

	public class Container : Component
	{
		private readonly System.Collections.Generic.List<Component> children = new System.Collections.Generic.List<Component>();

		/// <summary>
		/// Adding this container or one of its ancestors as a child is not refused here, unlike
		/// AWT, which throws IllegalArgumentException.
		/// </summary>
		public virtual Component add(Component comp)
		{
			if (comp.parent != null)
				comp.parent.children.Remove(comp);
			children.Add(comp);
			comp.parent = this;
			return comp;
		}
	}

	[System.Serializable]
	public class Rectangle : java.io.Serializable
	{
		public int x;
		public int y;
		public int width;
		public int height;

		public Rectangle(int x, int y, int width, int height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public override bool Equals(object obj)
		{
			Rectangle r = obj as Rectangle;
			return r != null && r.x == x && r.y == y && r.width == width && r.height == height;
		}

		public override int GetHashCode()
		{
			return x ^ (y * 37) ^ (width * 43) ^ (height * 47);
		}

		public override string ToString()
		{
			return "java.awt.Rectangle[x=" + x + ",y=" + y + ",width=" + width + ",height=" + height + "]";
		}
	}
}

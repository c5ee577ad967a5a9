// Stand-in for Microsoft.VisualBasic.PowerPacks' shapes (Shape, LineShape, ShapeContainer and
// its ShapeCollection), written from the add-in's ModifyReserve and ModifyAppointment views.
// The container is a real control that draws its shapes.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.VisualBasic.PowerPacks
{
    /// <summary>A shape drawn by the ShapeContainer it is added to.</summary>
    public abstract class Shape : Component
    {
        public string Name { get; set; }

        internal ShapeContainer Parent { get; set; }

        internal abstract void Draw(Graphics graphics);

        internal void Invalidate()
        {
            Parent?.Invalidate();
        }
    }

    /// <summary>A straight line from (X1, Y1) to (X2, Y2) in the container's coordinates.</summary>
    public class LineShape : Shape
    {
        private Color _borderColor = SystemColors.WindowText;
        private int _x1, _y1, _x2, _y2;

        public Color BorderColor { get { return _borderColor; } set { _borderColor = value; Invalidate(); } }

        public int X1 { get { return _x1; } set { _x1 = value; Invalidate(); } }

        public int Y1 { get { return _y1; } set { _y1 = value; Invalidate(); } }

        public int X2 { get { return _x2; } set { _x2 = value; Invalidate(); } }

        public int Y2 { get { return _y2; } set { _y2 = value; Invalidate(); } }

        internal override void Draw(Graphics graphics)
        {
            using (var pen = new Pen(_borderColor))
            {
                graphics.DrawLine(pen, _x1, _y1, _x2, _y2);
            }
        }
    }

    /// <summary>The shapes of a ShapeContainer; adding or removing one redraws the container.</summary>
    public class ShapeCollection : Collection<Shape>
    {
        private readonly ShapeContainer _owner;

        internal ShapeCollection(ShapeContainer owner)
        {
            _owner = owner;
        }

        public void AddRange(Shape[] shapes)
        {
            foreach (Shape shape in shapes)
            {
                Add(shape);
            }
        }

        protected override void InsertItem(int index, Shape item)
        {
            base.InsertItem(index, item);
            item.Parent = _owner;
            _owner.Invalidate();
        }

        protected override void SetItem(int index, Shape item)
        {
            this[index].Parent = null;
            base.SetItem(index, item);
            item.Parent = _owner;
            _owner.Invalidate();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Parent = null;
            base.RemoveItem(index);
            _owner.Invalidate();
        }

        protected override void ClearItems()
        {
            foreach (Shape shape in this)
            {
                shape.Parent = null;
            }
            base.ClearItems();
            _owner.Invalidate();
        }
    }

    /// <summary>A control, placed on a form or panel, that draws the shapes it holds.</summary>
    public class ShapeContainer : UserControl
    {
        public ShapeContainer()
        {
            Shapes = new ShapeCollection(this);
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public ShapeCollection Shapes { get; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (Shape shape in Shapes)
            {
                shape.Draw(e.Graphics);
            }
        }
    }
}

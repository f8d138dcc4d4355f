// Stand-in for the Bunifu UI controls (Bunifu_UI, a closed third-party library that no registry
// serves): look-alikes over standard Windows Forms controls, with only the members the tutorial's
// forms call.
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Bunifu.Framework.UI
{
    /// <summary>
    /// A flat button: Normalcolor at rest, OnHovercolor under the mouse, Activecolor while selected,
    /// an optional icon on the left.
    /// </summary>
    public class BunifuFlatButton : Button
    {
        private Color normalcolor = SystemColors.Control;
        private bool isSelected;
        private bool hovered;

        public BunifuFlatButton()
        {
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            ImageAlign = ContentAlignment.MiddleLeft;
            TextImageRelation = TextImageRelation.ImageBeforeText;
        }

        public Color Activecolor { get; set; }
        public Color OnHovercolor { get; set; }
        public Color OnHoverTextColor { get; set; }
        public Color DisabledColor { get; set; }
        public Color Iconcolor { get; set; }
        /// <summary>
        /// This stub only stores BorderRadius and the icon zoom and margin values, so they change
        /// nothing on screen; in Bunifu they round the button and size and place its icons.
        /// </summary>
        public int BorderRadius { get; set; }
        public bool IsTab { get; set; }
        public Image Iconimage_Selected { get; set; }
        public Image Iconimage_right { get; set; }
        public Image Iconimage_right_Selected { get; set; }
        public int IconMarginLeft { get; set; }
        public int IconMarginRight { get; set; }
        public bool IconRightVisible { get; set; }
        public double IconRightZoom { get; set; }
        public bool IconVisible { get; set; }
        public double IconZoom { get; set; }

        public string ButtonText { get { return Text; } set { Text = value; } }
        public Color Textcolor { get { return ForeColor; } set { ForeColor = value; } }
        public Font TextFont { get { return Font; } set { Font = value; } }
        public Image Iconimage { get { return Image; } set { Image = value; } }
        public Color Normalcolor { get { return normalcolor; } set { normalcolor = value; paint(); } }
        public bool selected { get { return isSelected; } set { isSelected = value; paint(); } }

        private void paint()
        {
            BackColor = isSelected ? Activecolor : hovered ? OnHovercolor : normalcolor;
        }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            hovered = true;
            paint();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            hovered = false;
            paint();
            base.OnMouseLeave(e);
        }
    }

    /// <summary>
    /// A single-line text box drawn with a coloured underline-style border.
    /// </summary>
    public class BunifuMetroTextbox : UserControl
    {
        private readonly TextBox box = new TextBox();

        public BunifuMetroTextbox()
        {
            box.BorderStyle = BorderStyle.None;
            box.Dock = DockStyle.Fill;
            box.TextChanged += (s, e) => OnTextChanged(e);
            box.GotFocus += (s, e) => Invalidate();
            box.LostFocus += (s, e) => Invalidate();
            Padding = new Padding(6, 10, 6, 6);
            Controls.Add(box);
        }

        public Color BorderColorFocused { get; set; }
        public Color BorderColorIdle { get; set; }
        public Color BorderColorMouseHover { get; set; }
        public int BorderThickness { get; set; }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text { get { return box.Text; } set { box.Text = value; } }
        public override Color ForeColor { get { return box.ForeColor; } set { box.ForeColor = value; base.ForeColor = value; } }
        public override Color BackColor { get { return base.BackColor; } set { box.BackColor = value; base.BackColor = value; } }
        public HorizontalAlignment TextAlign { get { return box.TextAlign; } set { box.TextAlign = value; } }
        public bool isPassword { get { return box.UseSystemPasswordChar; } set { box.UseSystemPasswordChar = value; } }

        // The box shows the control's background, which is its parent's unless set.
        protected override void OnBackColorChanged(System.EventArgs e)
        {
            box.BackColor = BackColor;
            base.OnBackColorChanged(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var pen = new Pen(box.Focused ? BorderColorFocused : BorderColorIdle, System.Math.Max(1, BorderThickness)))
                e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
        }
    }

    public class BunifuCustomLabel : Label
    {
    }

    /// <summary>
    /// A horizontal (or Vertical) line of LineColor, LineThickness wide, with Transparency as alpha.
    /// </summary>
    public class BunifuSeparator : Control
    {
        public BunifuSeparator()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        public Color LineColor { get; set; }
        public int LineThickness { get; set; }
        public int Transparency { get; set; }
        public bool Vertical { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            var color = Color.FromArgb(Transparency > 0 && Transparency < 256 ? Transparency : 255, LineColor);
            using (var brush = new SolidBrush(color))
            {
                if (Vertical)
                    e.Graphics.FillRectangle(brush, (Width - LineThickness) / 2, 0, LineThickness, Height);
                else
                    e.Graphics.FillRectangle(brush, 0, (Height - LineThickness) / 2, Width, LineThickness);
            }
        }
    }

    /// <summary>
    /// A picture button that shows ImageActive under the mouse (Zoom, the hover growth, is kept only).
    /// </summary>
    public class BunifuImageButton : PictureBox
    {
        private Image normal;

        public BunifuImageButton()
        {
            SizeMode = PictureBoxSizeMode.Zoom;
        }

        public Image ImageActive { get; set; }
        public int Zoom { get; set; }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            normal = Image;
            if (ImageActive != null)
                Image = ImageActive;
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            if (ImageActive != null)
                Image = normal;
            base.OnMouseLeave(e);
        }
    }

    /// <summary>
    /// Rounds the corners of TargetControl by ElipseRadius.
    /// </summary>
    public class BunifuElipse : Component
    {
        private Control target;

        public BunifuElipse(IContainer container)
        {
            container.Add(this);
        }

        public int ElipseRadius { get; set; }

        public Control TargetControl
        {
            get { return target; }
            set
            {
                target = value;
                target.SizeChanged += (s, e) => round();
                round();
            }
        }

        private void round()
        {
            int d = ElipseRadius * 2;
            if (d <= 0 || target.Width <= d || target.Height <= d)
                return;
            using (var path = new GraphicsPath())
            {
                path.AddArc(0, 0, d, d, 180, 90);
                path.AddArc(target.Width - d, 0, d, d, 270, 90);
                path.AddArc(target.Width - d, target.Height - d, d, d, 0, 90);
                path.AddArc(0, target.Height - d, d, d, 90, 90);
                path.CloseFigure();
                target.Region = new Region(path);
            }
        }
    }
}

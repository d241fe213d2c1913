/*
 * Button with a flat border whose color follows Enabled (#FF5A00 when enabled, light gray when
 * disabled). It thins the border by one when clicked and shrinks 256-pixel-wide images when
 * painted. The constructor wires the Paint, Click and EnabledChanged handlers, and the BorderWidth
 * setter reuses the enabled-state handler so width changes show at once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WhereAreMyAircraft {
    public class ResizeIconButton : Button {
        /// <summary>
        /// Width the border returns to on every enabled change; a click sets it one smaller.
        /// </summary>
        private int borderWidth;

        public ResizeIconButton() {
            InitializeComponent();
            borderWidth = 2;

            // Set the required background color
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.FlatStyle = FlatStyle.Flat;
            this.FlatAppearance.BorderColor= ColorTranslator.FromHtml("#FF5A00"); ;
            this.FlatAppearance.BorderSize = 2;

            // Set up the event handling for enabled change and clicked on
            this.EnabledChanged += IconButton_EnabledChanged;
            this.Click += IconButton_Click;

            // Set up the paint handling which triggers the resizing of icons that are too big
            this.Paint += IconButton_Paint;
        }

        /// <summary>
        /// Only a 256-pixel-wide Image is replaced, by a square copy two thirds of the button
        /// height; with integer division, Height 40 gives 26 × 26. The copy is no longer 256 wide,
        /// so later paints leave it alone.
        /// </summary>
        private void IconButton_Paint(object sender, PaintEventArgs e) {
            if (Image != null && Image.Width == 256) { 
               Image = ResizeImage(Image, Height * 2 / 3, Height * 2 / 3);
            }
        }

        /// <summary>
        /// The thinner border stays until the next Enabled change or BorderWidth assignment
        /// restores the full width.
        /// </summary>
        private void IconButton_Click(object sender, EventArgs e) {
            // Make the border thinner when clicked
            if (this.FlatAppearance.BorderSize > 1) this.FlatAppearance.BorderSize = BorderWidth - 1;
        }

        private void IconButton_EnabledChanged(object sender, EventArgs e) {
            if (this.Enabled) {
                this.FlatAppearance.BorderColor = ColorTranslator.FromHtml("#FF5A00") ;
                this.FlatAppearance.BorderSize = BorderWidth;
            }
            else {
                this.FlatAppearance.BorderColor = Color.LightGray;
                this.FlatAppearance.BorderSize = BorderWidth;
            }
        }

        public int BorderWidth {
            get {
                return borderWidth;
            }
            set {
                borderWidth = value;
                // The handler ignores its arguments, so passing nulls simply reapplies the color
                // and width for the current Enabled state.
                IconButton_EnabledChanged(null, null);
            }
        }

        /// <summary>
        /// Returns a new bitmap of exactly width × height regardless of the source aspect ratio.
        /// TileFlipXY mirrors pixels sampled past the source edge, so the bicubic filter does not
        /// blend transparent pixels into the image border.
        /// </summary>
        public Bitmap ResizeImage(Image image, int width, int height) {
            var destR = new Rectangle(0, 0, width, height);
            var destI = new Bitmap(width, height);

            destI.SetResolution(image.HorizontalResolution, image.VerticalResolution);

            using (var g = Graphics.FromImage(destI)) {
                g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

                using (var wrapMode = new System.Drawing.Imaging.ImageAttributes()) {
                    wrapMode.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);
                    g.DrawImage(image, destR, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, wrapMode);
                }
            }

            return destI;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }

        private System.ComponentModel.IContainer components = null;

        #endregion Component Designer generated code
    }
}

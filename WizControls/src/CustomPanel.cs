using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WizControls
{
    /// <summary>
    /// A panel with a gradient background that drags its parent window while the left mouse button
    /// is held down.
    /// </summary>
    public class CustomPanel : System.Windows.Forms.Panel  
    {
        #region Private Member Variables
        private System.ComponentModel.IContainer components = null;
        private Point m_prevLeftClick;
        private bool m_bIsFirst;
        private bool m_bToBlock;
        #endregion

        #region Constructor and Destructor
        public CustomPanel()
        {
            InitializeComponent();
            // The gradient is drawn at the size the panel has at construction time; later changes
            // to the size or to the colors are not painted again, and the image is only stretched.
            PaintGradient();
            this.MouseMove += new MouseEventHandler(Form2_MouseMove);
        }
        
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
		}
		#endregion

        #region Member data Members
        // This class/panel can be a background table for page template, where any color below
        // could be mentioned as starting color or ending color.
        Color mStartColor = Color.LightGray;
        /// <summary>
        /// Changing these after construction has no effect, because the gradient has already been
        /// painted in the constructor.
        /// </summary>
        Color mEndColor = Color.WhiteSmoke;
        #endregion

        #region Gradient Property
        /// <summary>
        /// Starting color used for Gradient
        /// </summary>
        public Color PageStartColor
        {
            get { return mStartColor; }
            set { mStartColor = value; }
        }

        /// <summary>
        /// Ending color used for Gradient
        /// </summary>
        public Color PageEndColor
        {
            get { return mEndColor; }
            set { mEndColor = value; }
        }
        #endregion

        #region Private member functions
        /// <summary>
        /// Paint using Starting color and Ending color
        /// </summary>
        private void PaintGradient()
        {
            System.Drawing.Drawing2D.LinearGradientBrush brushform =                    
                new System.Drawing.Drawing2D.LinearGradientBrush(new Point(0, 0),
                new Point(this.Width, this.Height),PageStartColor,PageEndColor);
            Bitmap bitmap = new Bitmap(this.Width, this.Height);
            Graphics formGraphics = Graphics.FromImage(bitmap);
            formGraphics.FillRectangle(brushform, new Rectangle(0, 0, this.Width, this.Height));            
            formGraphics.Dispose();
            brushform.Dispose();
            this.BackgroundImage = bitmap;
            this.BackgroundImageLayout = ImageLayout.Stretch;
        }

        /// <summary>
        /// Handle Mouse down and Mouse move event in page template.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form2_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The first move while the button is down only records the anchor point, so the
                // window does not jump.
                if(m_bIsFirst)
                {
                    m_prevLeftClick = new Point(e.X,e.Y);
                    m_bIsFirst = false;                    
                    return;
                }                
                if(!m_bToBlock)
                {
                    // e.X and e.Y are relative to the panel, which moves together with the parent.
                    // Applying the delta only on every other event keeps the window from following
                    // its own movement.
                    Parent.Location = new Point(Parent.Location.X + e.X - m_prevLeftClick.X,
                                                Parent.Location.Y + e.Y - m_prevLeftClick.Y);
                }                
                m_prevLeftClick = new Point(e.X,e.Y);
                // Alternates each event between moving the window and only updating the reference
                // point.
                m_bToBlock = !m_bToBlock;
            }
            else
            {
                // Any move without the left button held resets the drag, so the next press starts
                // again from a fresh anchor.
                m_bIsFirst = true;
            }
        }
        #endregion        
    }
}

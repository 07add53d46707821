using System.ComponentModel;
using System.Windows.Forms;

namespace WizControls
{
    /// <summary>
    /// A plain Control with only a components container; it does no drawing or layout of its own.
    /// </summary>
    public class BorderPanel : System.Windows.Forms.Control  
    {
        private System.ComponentModel.IContainer components = null;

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
        
        public BorderPanel()
        {
            InitializeComponent();
        }
    }
}

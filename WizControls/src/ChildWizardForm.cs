using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using resource_handler;
using form_template;

//unused usings - to keep dependenceis
using custom_exception;
using constants;
using ContextHelp;
using RegistryAccess;

namespace WizControls
{
    /// <summary>
    /// A wizard hosted by a parent, which receives this wizard's collected output strings after
    /// every Next click.
    /// </summary>
    public class ChildWizardForm : WizardForm
    {
        // Required designer variable.
        private System.ComponentModel.IContainer components = null;
        //string output delegate and strings list. Needed to pass outputs from child radio applications.
        public delegate void AddStringsDelegate(List<String> stringsToAdd);
        private AddStringsDelegate AddStringsFunction;
        private List<String> outputStringList;
        
        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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

        /// <summary>
        /// Call AddStringsFunction for child outputs getting passed to parent. 
        /// </summary>
        public AddStringsDelegate AddToOutputFunction
        {
            get
            {
                return this.AddStringsFunction;
            }
            set
            {
                this.AddStringsFunction = value;
            }
        }

        /// <summary>
        /// Handles the widzard form for child process.
        /// </summary>
        /// <param name="resHandler"></param>
        /// <param name="currentLangID"></param>
        /// <param name="languageSettings"></param>
        /// <param name="contextSensitiveHelp"></param>
        /// <param name="stringsFunction"></param>
        public ChildWizardForm(CResourceHandler resHandler, String currentLangID, RegistryAccess.ILanguageSettings languageSettings, ContextHelp.CContextHelp contextSensitiveHelp, AddStringsDelegate stringsFunction)
            : base(resHandler, currentLangID, languageSettings, contextSensitiveHelp)
        {
            // Uses += so that a null stringsFunction leaves the delegate null, which makes the
            // Next handler throw.
            this.AddStringsFunction += stringsFunction;
            outputStringList = new List<String>();
        }

        protected override void BUTTON_NEXT_Click(object sender, EventArgs e)
        {
            base.BUTTON_NEXT_Click(sender, e);
            // Called after base navigation on every Next click with the same list object, so the
            // parent receives the list accumulated so far each time, not only the new strings.
            AddStringsFunction(outputStringList);
        }

        /// <summary>
        /// Add only strings specific to the child wizard.
        /// </summary>
        /// <param name="newString"></param>
        /// <returns></returns>
        public Boolean AddToOutputList(String newString)
        {
            // Null, empty and duplicate strings are rejected; the return value shows whether the
            // string was added.
            if (String.IsNullOrEmpty(newString) == false && outputStringList.Contains(newString) == false)
            {
                this.outputStringList.Add(newString);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clear if the outputlist is ready for use anywhere in the child. 
        /// </summary>
        public void ClearOutputList()
        {
            this.outputStringList.Clear();
        }
    }
}

using System;
using System.Text;
using System.Windows.Forms;

namespace CustomTextBox
{
	/// <summary>
	/// A text box that can upper-case what is typed or pasted and refuse characters outside a set.
	/// </summary>
	public class CCustomTextBox : RichTextBox
	{
		/// <summary>
		/// The kinds of value the box holds.
		/// </summary>
		public enum valueTypes
		{
			TEXT,
			TYPE_MIXED_STRING,
			alphaNumeric,
		}

		private bool filtering;

		/// <summary>Typed or pasted text is upper-cased.</summary>
		public bool ConvertToUpperCase { get; set; }

		/// <summary>Only the characters of RestrictedChars are accepted.</summary>
		public bool IsValidChars { get; set; }

		/// <summary>The characters accepted while IsValidChars is set.</summary>
		public string RestrictedChars { get; set; }

		/// <summary>Upper bound of a numeric value; 0 with Minimum 0 sets none.</summary>
		public long Maximum { get; set; }

		/// <summary>Lower bound of a numeric value; 0 with Maximum 0 sets none.</summary>
		public long Minimum { get; set; }

		/// <summary>The character shown in place of each one typed; '\0' shows the text.</summary>
		public char PasswordChar { get; set; }

		public valueTypes ValueType { get; set; }

		/// <summary>
		/// Typed and pasted text alike arrive here: the text is upper-cased and refused
		/// characters are dropped before the change is announced.
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
			if (!filtering)
			{
				string filtered = Filter(Text);
				if (filtered != Text)
				{
					int caret = Math.Max(0, SelectionStart - (Text.Length - filtered.Length));
					filtering = true;
					Text = filtered;
					filtering = false;
					SelectionStart = Math.Min(caret, filtered.Length);
				}
				base.OnTextChanged(e);
			}
		}

		private string Filter(string text)
		{
			if (ConvertToUpperCase)
			{
				text = text.ToUpperInvariant();
			}
			if (!IsValidChars || RestrictedChars == null)
			{
				return text;
			}
			StringBuilder accepted = new StringBuilder(text.Length);
			foreach (char c in text)
			{
				if (RestrictedChars.IndexOf(c) >= 0)
				{
					accepted.Append(c);
				}
			}
			return accepted.ToString();
		}
	}
}

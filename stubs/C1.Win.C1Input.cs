// Stand-in for ComponentOne's C1.Win.C1Input (C1DateEdit), which is not served here.
// A small working replacement: a TextBox for a date, with only the members that LAT calls.
using System;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.C1Input
{
	public enum FormatTypeEnum { DefaultFormat, CustomFormat }
	[Flags]
	public enum DropDownControlButtonFlags { None = 0, DropDown = 1 }

	/// <summary>
	/// Edit box for a date, shown and typed in CustomFormat. Value is the DateTime, or DBNull.Value when empty.
	/// </summary>
	public class C1DateEdit : TextBox
	{
		private string	m_strCustomFormat	= "dd\\.MM\\.yyyy";

		/// <summary>
		/// In this stub these are only stored. C1DateEdit itself applies these settings.
		/// </summary>
		public bool							ShowFocusRectangle	{ get; set; }
		public FormatTypeEnum				FormatType			{ get; set; }
		public bool							DateTimeInput		{ get; set; }
		public string						EditMask			{ get; set; }
		public bool							EmptyAsNull			{ get; set; }
		public DropDownControlButtonFlags	VisibleButtons		{ get; set; }

		public string CustomFormat
		{
			get { return m_strCustomFormat; }
			set { m_strCustomFormat = value; }
		}

		public object Value
		{
			get
			{
				DateTime dt;
				if (DateTime.TryParseExact(Text.Trim(), m_strCustomFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
					return dt;
				return DBNull.Value;
			}
			set
			{
				if (value == null || value == DBNull.Value)
					Text	= "";
				else
					Text	= Convert.ToDateTime(value).ToString(m_strCustomFormat, CultureInfo.InvariantCulture);
			}
		}

		public bool ValueIsDbNull
		{
			get { return Value == DBNull.Value; }
		}
	}
}

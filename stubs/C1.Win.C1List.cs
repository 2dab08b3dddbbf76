// Stand-in for ComponentOne's C1.Win.C1List (C1Combo), which is not served here.
// A small working replacement: a ComboBox with only the members that LAT calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1List
{
	public enum DataModeEnum { Normal, AddItem }
	public enum DropdownPositionEnum { BelowLeft, AbsoluteBottomLeft }
	public enum LineStyleEnum { None, Single }

	public class RowDividerStyle
	{
		public Color			Color;
		public LineStyleEnum	Style;
	}

	/// <summary>
	/// Dropdown list whose chosen entry is read and set through Text, and which reports every change through TextChanged.
	/// </summary>
	public class C1Combo : ComboBox, ISupportInitialize
	{
		private string			m_strLastText			= "";
		private bool			m_bLimitToList;
		private List<Image>		m_Images				= new List<Image>();
		private RowDividerStyle	m_RowDivider			= new RowDividerStyle();

		/// <summary>
		/// In this stub these are only stored, and the control looks and behaves as a plain
		/// ComboBox. C1Combo itself applies these settings, PropBag included.
		/// </summary>
		public bool					AllowColMove		{ get; set; }
		public bool					AllowSort			{ get; set; }
		public bool					AutoCompletion		{ get; set; }
		public bool					AutoDropDown		{ get; set; }
		public BorderStyle			BorderStyle			{ get; set; }
		public bool					ColumnHeaders		{ get; set; }
		public DataModeEnum			DataMode			{ get; set; }
		public Color				DeadAreaBackColor	{ get; set; }
		public DropdownPositionEnum	DropdownPosition	{ get; set; }
		public bool					ExtendRightColumn	{ get; set; }
		public bool					SuperBack			{ get; set; }
		public char					AddItemSeparator	{ get; set; }
		public string				Caption				{ get; set; }
		public int					CaptionHeight		{ get; set; }
		public CharacterCasing		CharacterCasing		{ get; set; }
		public int					ColumnCaptionHeight	{ get; set; }
		public int					ColumnFooterHeight	{ get; set; }
		public int					ContentHeight		{ get; set; }
		public Color				EditorBackColor		{ get; set; }
		public Font					EditorFont			{ get; set; }
		public Color				EditorForeColor		{ get; set; }
		public int					EditorHeight		{ get; set; }
		public long					MatchEntryTimeout	{ get; set; }
		public Cursor				MouseCursor			{ get; set; }
		public Color				RowSubDividerColor	{ get; set; }
		public string				PropBag				{ get; set; }
		public List<Image>			Images				{ get { return m_Images; } }
		public RowDividerStyle		RowDivider			{ get { return m_RowDivider; } }

		/// <summary>Only the list's entries may be chosen.</summary>
		public bool LimitToList
		{
			get { return m_bLimitToList; }
			set
			{
				m_bLimitToList	= value;
				DropDownStyle	= value ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
			}
		}

		public void AddItem(string item)
		{
			Items.Add(item);
		}

		public override string Text
		{
			get
			{
				if (SelectedIndex >= 0)
					return GetItemText(Items[SelectedIndex]);
				return LimitToList ? "" : base.Text;
			}
			set
			{
				int i			= FindStringExact(value ?? "");
				if (i >= 0 || LimitToList || string.IsNullOrEmpty(value))
					SelectedIndex	= i;
				if (i < 0 && !LimitToList)
					base.Text		= value ?? "";
				OnTextChanged(EventArgs.Empty);
			}
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			OnTextChanged(e);
		}

		// raised once for every real change of the text, whatever caused it
		protected override void OnTextChanged(EventArgs e)
		{
			if (Text == m_strLastText)
				return;
			m_strLastText	= Text;
			base.OnTextChanged(e);
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}
}

/*
 * Declares int-backed enums shared by the UI controls for band state, borders, button and
 * group-box styles, color bar, list and selection modes, appearance, command types, toolbar button
 * styles, tab alignment and row layout. Members without explicit values number from 0 in
 * declaration order. RulerChange instead gives each member its own bit, from 1 up to 1 << 11, and
 * its short names Left, Right, Top and Bottom share the values of the matching margin members.
 */
namespace ZenlaRen.UIControls
{
	using System.Windows.Forms;
	using System.ComponentModel;

	public enum BandState : int
	{
		Collapsed,
		Expanded,
	}

	public enum Border : int
	{
		None,
		Flat,
		Raised,
		Sunken,
		Etched,
		ModalFrame,
	}
    
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum ButtonStyle : int
	{
		Default,
		Rounded
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
    public enum ColorBarMode : int
    {
		Red,
		Green,
		Blue, 
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
    public enum ColorListBoxType : int
    {
		All,
		Web,
		System,
    }

	[EditorBrowsable(EditorBrowsableState.Never)]
    public enum ColorSelectMode : int
    {
		MenuItems,
		ColorPicker,
    }

	public enum ControlAppearance : int
	{ 
		Default,
		Flat 
	}
	
	[EditorBrowsable(EditorBrowsableState.Never)]
    public enum GroupBoxStyle : int
    {
		Default,
		LineAtTop,
	}
    
	public enum NCommandType : int 
	{ 
		Method,
		Check,
		Radio,
		Choice 
	}

	public enum NToolBarButtonStyle : int
	{
		DropDown,
		Push,
		Toggle,
		Separator,
		Control
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum RulerChange 
	{
		None = 1,
		LeftMargin = 1 << 1,
		RightMargin = 1 << 2,
		TopMargin = 1 << 3,
		BottomMargin = 1 << 4,
		LeftIndent = 1 << 5,
		RightIndent = 1 << 6,
		TopIndent = 1 << 7,
		BottomIndent = 1 << 8,
		Origin = 1 << 9,
		RangeMinPosition = 1 << 10,
		RangeMaxPosition = 1 << 11,
		// short names of the margin changes, as the diagram's page reads them
		Left = LeftMargin,
		Right = RightMargin,
		Top = TopMargin,
		Bottom = BottomMargin,
	}

	public enum TabAlign : int
	{
		Top,
		Bottom,
		Left,
		Right
	}

	/// <summary>
	/// Internal only; a row's m_Layout holds one of these values and is restored from saved state.
	/// </summary>
	internal enum RowLayout : int 
	{
		Horizontal,
		Vertical
	}

}

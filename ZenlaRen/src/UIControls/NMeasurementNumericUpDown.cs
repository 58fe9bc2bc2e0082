/*
 * Numeric up-down whose text is formatted by NEnvironment.FormatValue in the chosen measurement
 * unit, with a range of 0 to 10000. Choosing a unit sets the step size and the number of decimal
 * places and reformats the text. Each key release re-parses the typed text, and OnValueChanged
 * clamps Value into the range.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;

using ZenlaRen.Utility;

namespace ZenlaRen.UIControls
{
	[System.ComponentModel.ToolboxItem(false)]
	public class NMeasurementNumericUpDown : NNumericUpDown
	{
		#region Attributes
		internal ZenlaRen.Utility.MeasurementUnit m_Measurement;
		internal short m_DecimalPlaces;
		#endregion

		public NMeasurementNumericUpDown() : base()
		{
			MeasurementUnit = ZenlaRen.Utility.MeasurementUnit.Pixels;
			m_DecimalPlaces = 0;
			this.Minimum = 0;
			this.Maximum = 10000;
		}

		#region Overrides

		protected override void UpdateEditText()
		{			
			this.Text = NEnvironment.FormatValue((float)this.Value, m_Measurement, m_DecimalPlaces);
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp (e);

			if(this.Text.Length ==0)
			{
				return;
			}

			StringBuilder	sb = new System.Text.StringBuilder();
			char[]	chs = this.Text.ToCharArray();

			try
			{
				// The scan stops at a non-digit only when it is the second-to-last character.
				// "12.5" breaks at the '.' and parses as 12, "12px" parses as 12, and "1.25" keeps
				// its '.' and parses as 1.25.
				for(int ix=0;ix<chs.Length;ix++)
				{
					char	ch = chs[ix];
					if(!char.IsNumber(ch))
					{
						// the decimal point is for inches
						if (ix == chs.Length-2)
						{
							break;
						}
					}
					sb.Append(ch);
				}
				// A parse failure is swallowed by the empty catch, and an out-of-range result is
				// ignored, so in both cases Value stays as it was.
				decimal d=decimal.Parse(sb.ToString());

				if(d>=this.Minimum && d<=this.Maximum)
					this.Value = d;
			}
			catch
			{
			}
		}

		protected override void OnValueChanged(EventArgs e)
		{
			// Values below Minimum or above Maximum are pulled back to that bound before listeners
			// are notified.
			if(this.Value<this.Minimum)
				this.Value = this.Minimum;
			if(this.Value>this.Maximum)
				this.Value = this.Maximum;

			base.OnValueChanged (e);
		}

		#endregion 

		#region Properties
		
		public new BorderStyle BorderStyle
		{
			get
			{
				return base.BorderStyle;
			}			
			set
			{
				// Any value other than Fixed3D is ignored, so only Fixed3D can be assigned.
				if(value!=BorderStyle.Fixed3D)
					return;
				
				base.BorderStyle = value;
			}
		}

		[DefaultValue(MeasurementUnit.Pixels)]
		public ZenlaRen.Utility.MeasurementUnit MeasurementUnit
		{
			get
			{
				return m_Measurement;
			}
			set
			{
				if ( m_Measurement == value )
					return;

				m_Measurement = value;
				// Inches and Pixels step by 1 with no decimals, Centimeter by 0.1 with 2 decimals,
				// and Millimeter by 0.2 with 1 decimal. Any other unit keeps the previous step and
				// decimals.
				switch(value)
				{
					case ZenlaRen.Utility.MeasurementUnit.Inches:
						this.Increment = 1;
						m_DecimalPlaces = 0;
						break;
					case ZenlaRen.Utility.MeasurementUnit.Pixels:
						this.Increment = 1;
						m_DecimalPlaces = 0;
						break;
					case ZenlaRen.Utility.MeasurementUnit.Centimeter:
						this.Increment = 0.1M;
						m_DecimalPlaces = 2;
						break;
					case ZenlaRen.Utility.MeasurementUnit.Millimeter:
						this.Increment = 0.2M;
						m_DecimalPlaces = 1;
						break;
				}
				UpdateEditText();
			}
		}

		/// <summary>
		/// Read-only; the value is changed only through the MeasurementUnit setter.
		/// </summary>
		[Browsable(false)]
		public short DecimalPlaces
		{
			get
			{
				return m_DecimalPlaces;
			}
		}
		#endregion
	}
}

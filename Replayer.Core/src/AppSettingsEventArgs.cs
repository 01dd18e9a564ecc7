/*
 * Carries the reason for a settings event and an accompanying object to event handlers. It also
 * turns a Font into plain public fields (family name, unit, size and style) that can be stored,
 * and rebuilds a Font from them with ToFont.
 */
using System;
using System.Drawing;

namespace RePlayer.Core
{
	public class AppSettingsEventArgs : EventArgs 
	{
		private object _objInfo;
		private settingsEventReason _settingsEvent;

		#region Constructors

		/// <summary>
		/// Initializes an instance. Reason and sender objInfo.
		/// </summary>
		public AppSettingsEventArgs( settingsEventReason reason, object objInfo)
		{
			_settingsEvent = reason;
			_objInfo = objInfo;
		}
		#endregion		

		/// <summary>
		/// Object that raised the event.
		/// </summary>
		public object objInfo
		{
			get{return _objInfo;}
		}

		/// <summary>
		/// Event reason
		/// </summary>
		public settingsEventReason eventReason
		{
			get{return _settingsEvent;}
		}

	}


    public enum settingsEventReason
    {
        /// <summary>
        /// The values are explicit, so they stay fixed if members are added or reordered.
        /// </summary>
        FileNotFound = 1,
        OtherException = 99
    }

    public struct XmlFont
    {
        public string FontFamily;
        public GraphicsUnit GraphicsUnit;
        public float Size;
        public FontStyle Style;
        /// <summary>
        /// Only these four properties are copied, so ToFont returns a font built from them alone.
        /// </summary>
        public XmlFont(Font f)
        {
            FontFamily = f.FontFamily.Name;
            GraphicsUnit = f.Unit;
            Size = f.Size;
            Style = f.Style;
        }
        public Font ToFont()
        {
            return new Font(FontFamily, Size, Style, GraphicsUnit);
        }
    }
}

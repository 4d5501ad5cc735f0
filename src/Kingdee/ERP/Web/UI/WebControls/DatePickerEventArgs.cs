/*
 * Carries a picked date as event data, holding both the DateTime and its short-date text in the
 * current culture's format; only the text is exposed.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;

namespace Kingdee.ERP.Web.UI.WebControls
{
	public class DatePickerEventArgs : EventArgs
	{
		private string localDateString;
		private DateTime localDate;
		
		public DatePickerEventArgs()
		{ 
			localDate = DateTime.Now;
			localDateString = localDate.ToShortDateString();
		}
		
		public DatePickerEventArgs(DateTime currDate)
		{
			localDate = currDate;
			localDateString = currDate.ToShortDateString();
		}
		
		public DatePickerEventArgs(string dateString)
		{ 
			// A null or unparsable string makes DateTime.Parse throw a SystemException subclass,
			// which is rethrown as an ArgumentException naming the input.
			try
			{
				localDate = DateTime.Parse(dateString);
			}
			catch(SystemException)
			{
                throw new ArgumentException("The Argument: " + dateString + " can not parse to the DateTime type!");
			}
			localDateString = localDate.ToShortDateString();
			
		}
	
		public string DateString
		{
			get{ return localDateString; }
		}
	}
} 

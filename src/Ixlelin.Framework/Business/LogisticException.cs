using System;

namespace Ixlelin.Framework.Business
{
	/// <summary>
	/// A rule broken: the field (Name), the message code (Logistic) and the value (Refx)
	/// </summary>
	public class LogisticException : Exception
	{
		private string _Name;
		private string _Logistic;
		private string _Refx;

		public LogisticException(string name, string logistic) : this(name, logistic, "")
		{
		}

		public LogisticException(string name, string logistic, string refx) : base(name + ": " + logistic + " " + refx)
		{
			_Name = name;
			_Logistic = logistic;
			_Refx = refx;
		}

		public string Name {
			get { return _Name; }
		}

		public string Logistic {
			get { return _Logistic; }
		}

		public string Refx {
			get { return _Refx; }
		}
	}
}

using System;
using System.Collections.Generic;

namespace RPF
{
	/// <summary>The parameters a report declares, found by name without regard to case.</summary>
	public class CoParameters
	{
		private readonly List<CoParameter> _col = new List<CoParameter>();

		public int Count
		{
			get { return _col.Count; }
		}

		[System.Runtime.CompilerServices.IndexerName("ItemAt")]
		public CoParameter this[int i]
		{
			get { return _col[i]; }
		}

		internal void Add(CoParameter objParam)
		{
			_col.Add(objParam);
		}

		public bool Contains(string strName)
		{
			return _col.Exists(p => string.Equals(p.Name, strName, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>A name the report does not declare throws.</summary>
		public CoParameter Item(string strName)
		{
			CoParameter objParam = _col.Find(p => string.Equals(p.Name, strName, StringComparison.OrdinalIgnoreCase));
			if (objParam == null)
			{
				throw new ArgumentException("The report has no parameter '" + strName + "'.");
			}
			return objParam;
		}
	}
}

/*
 * Wraps a public list of strings as chart data; the list starts null.
 */
using System.Collections.Generic;

namespace mguardxlib
{
	public class CMChartDataStruct
	{
		public List<string> strData;
	}
}

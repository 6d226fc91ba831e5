/*
 * Queries WMI's SystemRestore class in root\default and turns each restore point into a
 * SystemRestorePointInfo with its sequence number, description and local creation time split into
 * separate fields. No exception leaves the method: a point that cannot be read is skipped, and a
 * failed query returns the list empty or partly filled.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Management;

namespace Common
{
	public class SystemRestorePointControl
	{
		public static List<SystemRestorePointInfo> GetAllRestorePoints()
		{
			List<SystemRestorePointInfo> result = new List<SystemRestorePointInfo>();
			try
			{
				using (var spCIMObjectEnumerator = new ManagementObjectSearcher(@"root\default", "SELECT * FROM SystemRestore", new EnumerationOptions()).Get().GetEnumerator())
				{
					while (spCIMObjectEnumerator.MoveNext())
					{
						var spCIMObject = spCIMObjectEnumerator.Current;
						try
						{
							string       description = Convert.ToString(spCIMObject["Description"]);
							long         seqNumber   = Convert.ToInt64(spCIMObject["SequenceNumber"]);
							string       cTime       = Convert.ToString(spCIMObject["CreationTime"]);
							SystemRestorePointInfo sprInfo =
								new SystemRestorePointInfo { SequenceNumber = seqNumber, Description = description };
							SystemRestorePointCreationTime spCT = new SystemRestorePointCreationTime();
							// In the CIM datetime string the offset digits sit at positions 22 to
							// 24, after the sign; a string shorter than 25 characters throws here
							// and the catch below drops that point.
							int off = System.Convert.ToInt32(System.Convert.ToInt32(cTime.Substring(22, 3)));
							string strOffSet = off.ToString("#;-#;0");
							// Only the first 21 characters, up to the microseconds, carry the
							// local date and time.
							DateTime systemRestoreTime = DateTime.ParseExact(cTime.Substring(0, 21), "yyyyMMddHHmmss.ffffff", CultureInfo.InvariantCulture);
							spCT.Year = systemRestoreTime.Year;
							spCT.Month = systemRestoreTime.Month;
							spCT.Day = systemRestoreTime.Day;
							spCT.Hour = systemRestoreTime.Hour;
							spCT.Minute = systemRestoreTime.Minute;
							spCT.Second = systemRestoreTime.Second;
							sprInfo.CreationTime = spCT;
							// Only a point whose fields all converted and whose time parsed
							// reaches the list.
							result.Add(sprInfo);
						}
						catch
						{
							
						}
					}
				}
			}
			catch
			{
				
			}
			return result;
		}
	}

	public class SystemRestorePointCreationTime
	{
		public int Day { get; set; }

		public int Month { get; set; }

		public int Year { get; set; }

		public int Hour { get; set; }

		public int Minute { get; set; }

		public int Second { get; set; }
	}
}

using System;
using System.Diagnostics;

namespace GARRETRA.EG.StoredProcesses.Model.Utilities
{
	public class Diff
	{
		public Diff()
		{
		}

		/// <summary>
		/// Both outputs end with the same number of lines, since every step adds one line to each;
		/// a blank line pads the side that has none.
		/// </summary>
		public static void DoDiff(String aIn, String bIn, out FilePartition aOut, out FilePartition bOut)
		{
			FilePartition a = new FilePartition();
			a.PreProcess(aIn);
			FilePartition b = new FilePartition();
			b.PreProcess(bIn);

			aOut = new FilePartition();
			bOut = new FilePartition();

			DiffEngine engine = new DiffEngine();
			engine.Diff(a, b, aOut, bOut);
		}
	}

	public class TextLine
	{
		String m_s;
		ELineStatus m_eStatus;
		public  ELineStatus Status
		{
			get{ return m_eStatus;}
			set{ m_eStatus = value;}
		}
		public String Line
		{
			get{ return m_s;}
			set{ m_s = value;}
		}
    
		public TextLine()
		{
			m_eStatus = ELineStatus.Normal;
		}

		/// <summary>
		/// Returns the hash that PreProcess stores for fast matching; a null string throws here.
		/// </summary>
		public int SetLine(String s)
		{
			m_s = s;
			return m_s.GetHashCode();
		}

		public void SetLine(String s, ELineStatus status)
		{
			m_s = s;
			this.Status = status;
		}
	}

	public class FilePartition
	{
		private String m_filename;
		private System.Collections.ArrayList m_arrLines;   // Holds a collection TextLine objects for ones we 
		// wish to identify as having unique differerences
		private System.Collections.ArrayList m_arrHash;  // Holds a collection of string hash values that we
		// use to quickly find string matches

		public FilePartition()
		{
			m_arrLines = new System.Collections.ArrayList();
			m_arrHash = new System.Collections.ArrayList();
		}

		public String Name
		{
			get{ return m_filename;}
			set{ m_filename = value;}
		}

		/// <summary>
		/// Counts every stored line, blank ones included, despite the name.
		/// </summary>
		public int GetNonBlankLines()
		{
			return m_arrLines.Count;
		}

		public String GetLine(int lineNum)
		{
			String result;

			System.Diagnostics.Trace.Assert(lineNum >=0 && lineNum < GetNonBlankLines());

			result = ((TextLine)m_arrLines[lineNum]).Line;
			if (result == null)
			{
				return String.Empty;
			}
			return result;
		}

		public ELineStatus GetStatusLine(int lineNum)
		{
			System.Diagnostics.Trace.Assert(lineNum >=0 && lineNum < GetNonBlankLines());

			return ((TextLine)m_arrLines[lineNum]).Status;
		}

		internal System.Collections.ArrayList GetTokens()
		{
			return m_arrHash;
		}

		/// <summary>
		/// Splits the text at each newline, which belongs to no line; "a\r\nb" gives "a" and "b".
		/// Text with no newline gives one line, and null text throws.
		/// </summary>
		internal bool PreProcess(String text)
		{
			int fp = 0;

			// All files are sequences of text lines.
			int index = text.IndexOf(Environment.NewLine);
			try
			{
				while (index != -1)
				{
					AddString(text.Substring(fp, index - fp));
					fp = index + Environment.NewLine.Length;
					index = text.IndexOf(Environment.NewLine, fp);
				}

				// Add the part after the last EOL, or the whole text when it has none.
				AddString(text.Substring(fp));
			}
			catch (ArgumentOutOfRangeException)
			{
			}

			return true;  // Always succeed.
		}

		/// <summary>
		/// Result lines go through this overload and get no hash, so a result partition cannot be
		/// passed to MatchLine.
		/// </summary>
		internal void AddString(String s, ELineStatus status)
		{
			TextLine tl = new TextLine();
			if (tl != null)
			{
				tl.Line = s;
				tl.Status = status;
				m_arrLines.Add(tl);
			}
		}

		internal void AddBlankLine()
		{
			AddString(String.Empty, ELineStatus.Normal);
		}

		/******************************************************************************
		This function matches a line in file 1, line1, with one in file2,
		starting at pos2 and extending to the rest of the lines of file2
		*******************************************************************************/
		internal bool MatchLine(int i1,         // Lookin for f1 line i1 
			ref FilePartition b,    // After hitting file 2 line i2
			ref int i2)              // and advancing as much as we can.
		{
			System.Collections.ArrayList arr1;
			System.Collections.ArrayList arr2;
			arr1 = this.GetTokens();   // Array list of int hash codes.
			arr2 = b.GetTokens();

			Trace.Assert((this.m_arrHash.Count > 0));
			if (this.m_arrHash.Count == 0)  // invalid ptr, should not happen
				return false;

			Trace.Assert((i1 < this.GetNonBlankLines()));
			if (i1 > this.GetNonBlankLines())    // beyond end of a... skip this file, nothing
				return false;                   // else to look for...

			int hash = (int)arr1[i1];   // grab hash for this line current index
			bool match = false;      // haven't looked at anything yet or found a match
			int offset;      // have len to move...

			// check rest of b file from i2 onward... do this for every line in file2 (b)
			for ( offset = 0; 
				!match && offset < (b.GetNonBlankLines() - i2); 
				offset++)
			{
				// The hash only filters candidates; equal hashes are confirmed by a full string
				// compare.
				if (hash == (int)arr2[i2 + offset]) // Compare hash code values.
					match = GetLine(i1).Equals(b.GetLine(i2 + offset));

			}

			// The loop has already stepped past the matching line, so this steps back to it; for
			// example, a match at i2 + 2 leaves offset at 3 before this line.
			--offset;    // set parameter to actual index, backup to real line
			if (match)   // set last look to last character  matched, change i2.
			{
				i2 = i2 + offset;
				return true;
			}

			return false;
		}


		private void AddString(String s)
		{
			TextLine tl = new TextLine();
			if (tl != null)
			{
				m_arrLines.Add(tl);
				// Generate an int hash code, suitable for hash matching, but not unique.
				m_arrHash.Add(tl.SetLine(s));
			}
		}
	}

	public class DiffEngine
	{
		public DiffEngine()
		{
		}

		public bool Diff(FilePartition a, FilePartition b, FilePartition aResult, FilePartition bResult)
		{

			aResult.Name = a.Name;
			bResult.Name = b.Name;

			int adif = a.GetNonBlankLines();  // How many interesting lines in file a? (b)
			int bdif = b.GetNonBlankLines();  // How many interesting lines in file b? (a)
			int i, j;

			// This gives b's lines the Normal status, not Added.
			if(adif == 0)  // Nothing in a, so every line of b is kept as is
			{
				for ( i=0; i < bdif; )
				{
					aResult.AddBlankLine();
					bResult.AddString(b.GetLine(i++), ELineStatus.Normal);
				}
				return true;
			}

			int i2 = 0;
			for(i=0; i < adif;)
			{
				int safeI2 = i2;  // We may change i2, but may not want to...
				// Once b is used up, every line left in a is marked Deleted against a blank.
				if (safeI2 >= bdif)  // Don't go past the end of b!
				{
					for(; i < adif;)
					{
						aResult.AddString(a.GetLine(i), ELineStatus.Deleted);
						bResult.AddBlankLine();
						i++;
					}
					break;
				}

				// We have not hit the end of b, so check for line match...
				if(a.MatchLine(i, ref b, ref safeI2))
				{
					if(safeI2 > i2)
					{
						// Skipped b lines are emitted oldest first: for i2 = 3 and safeI2 = 5, j
						// runs 2 then 1, adding b lines 3 and 4.
						for(j = safeI2 - i2; j > 0; j--)  // Preempt some lines in b
						{
							aResult.AddBlankLine();
							bResult.AddString(b.GetLine(safeI2-j), ELineStatus.Added);
						}
					}
					aResult.AddString(a.GetLine(i), ELineStatus.Normal);
					bResult.AddString(b.GetLine(safeI2), ELineStatus.Normal);
					i2 = safeI2 + 1;  // look for next match after here in b
				}
				else
				{
					// no line match here, check if forward in a has better match...
					int safeI = i;
					// Looks ahead in a for the current b line; if it turns up later, a's lines
					// before it are marked Deleted and b is not advanced.
					if(b.MatchLine(safeI2, ref a, ref safeI))  // advance i to be after previous[i2] match!
					{
						aResult.AddString(a.GetLine(i), ELineStatus.Deleted);
						bResult.AddBlankLine();
						if(safeI > (i + 1))  // preempt some lines in a.
						{
							int k = safeI - (i + 1);
							if (k > 0)
							{
								for ( ; k > 0; k--)
								{
									i++;
									aResult.AddString(a.GetLine(i), ELineStatus.Deleted);
									bResult.AddBlankLine();
								}
							}
							else
							{
								i++;  // ELSE ADVANCE and don't add BLANK kept
								// as part of match..
							}
						}
					}
					else  
					{  		// no NEXT line match eithor, so add as nonmatch
						aResult.AddString(a.GetLine(i), ELineStatus.Changed);
						bResult.AddString(b.GetLine(safeI2), ELineStatus.Changed);
						i2 = safeI2 + 1;  // look for next match after here in b
					}
				}
				i++;
			}

			// now, advance any remaining frames... added wholly!
			while(i2 < bdif)
			{
				aResult.AddBlankLine();
				bResult.AddString(b.GetLine(i2), ELineStatus.Added);
				i2++;
			}

			return true;
		}
	}
}

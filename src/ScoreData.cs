/*
 * Score and combo lists that MenuController reads back from Data.dat.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ScoreData
{
		public List<int> Score;
		public List<int> ComboPoints;
}

// Stands in for the game server's mini-game answer (action getMiniGameInfo, read by RedoubleDB).
//
// Reply: <root><result win="" plg="" step="" score="" [start=""] [picks="" pick=""] /></root>
//   win    coins won in the round, already credited; plg the new coin balance.
//   score  one entry per box, in the order the boxes get opened: coins, 0 = miss/empty; for
//          gameType 4 and the generic mini game also "M_n" (multiplier becomes xn) and "P_n"
//          (n more picks).
//   step   picks the player makes in the round, minus one.
//   start  picks at the start (gameType 4 and the generic mini game).
//   picks  the counts behind the three start buttons, pick the index awarded (gameType 3).
// gameType is the slot's gametype: 1 Redouble, 2 SameDouble, 3 PicksDouble, 4 PicksMutli; any
// other value is the generic MiniGame scene (slots whose show asks for it). Box counts match the
// packs' MiniGameSet.txt.
using System.Collections.Generic;

public static class MiniGameReply
{
	const int SmallBoxes = 12;     // Redouble, SameDouble, MiniGame
	const int LargeBoxes = 15;     // PicksDouble, PicksMutli

	public static string Build(System.Random rng, int gameType, long totalBet, long goldBefore, out long goldAfter)
	{
		long unit = totalBet > 0 ? totalBet : 1;
		List<string> score = new List<string>();
		string extra = string.Empty;
		int step;
		long win;
		switch (gameType)
		{
			case 1:
				win = Redouble(rng, unit, score, out step);
				break;
			case 2:
				win = SameDouble(rng, unit, score, out step);
				break;
			case 3:
				win = PicksDouble(rng, unit, score, out step, out extra);
				break;
			case 4:
				win = PickRound(rng, unit, LargeBoxes, score, out step, out extra);
				break;
			default:
				win = PickRound(rng, unit, SmallBoxes, score, out step, out extra);
				break;
		}
		goldAfter = goldBefore + win;
		return "<root><result win=\"" + win + "\" plg=\"" + goldAfter + "\" step=\"" + step
			+ "\" score=\"" + string.Join(",", score) + "\"" + extra + " /></root>";
	}

	// Coins or misses; the round ends on the second miss.
	static long Redouble(System.Random rng, long unit, List<string> score, out int step)
	{
		List<long> boxes = new List<long>();
		int misses = rng.Next(2, 5);
		for (int i = 0; i < SmallBoxes; i++)
		{
			boxes.Add(i < misses ? 0 : unit * rng.Next(1, 6));
		}
		Shuffle(rng, boxes);
		long win = 0;
		int seen = 0;
		step = SmallBoxes - 1;
		for (int i = 0; i < boxes.Count; i++)
		{
			score.Add(boxes[i].ToString());
			if (seen < 2)
			{
				win += boxes[i];
				if (boxes[i] == 0 && ++seen == 2)
				{
					step = i;
				}
			}
		}
		return win;
	}

	// Picks go on until one prize shows three times; that prize is the win. Other prizes exist
	// twice only, so no other one can make three.
	static long SameDouble(System.Random rng, long unit, List<string> score, out int step)
	{
		long[] prizes = { 1, 2, 3, 5, 10, 20 };
		int winIndex = rng.Next(prizes.Length);
		long win = prizes[winIndex] * unit;
		List<long> others = new List<long>();
		for (int i = 0; i < prizes.Length; i++)
		{
			if (i != winIndex)
			{
				others.Add(prizes[i] * unit);
				others.Add(prizes[i] * unit);
			}
		}
		Shuffle(rng, others);
		int before = rng.Next(0, SmallBoxes - 2);
		List<long> played = new List<long> { win, win };
		played.AddRange(others.GetRange(0, before));
		Shuffle(rng, played);
		played.Add(win);
		played.AddRange(others.GetRange(before, SmallBoxes - played.Count));
		for (int i = 0; i < played.Count; i++)
		{
			score.Add(played[i].ToString());
		}
		step = before + 2;
		return win;
	}

	// Three start buttons hide pick counts; the awarded count opens that many prize boxes.
	static long PicksDouble(System.Random rng, long unit, List<string> score, out int step, out string extra)
	{
		List<int> counts = new List<int> { 3, 4, 5, 6, 7 };
		Shuffle(rng, counts);
		counts = counts.GetRange(0, 3);
		int pick = rng.Next(3);
		step = counts[pick] - 1;
		long win = 0;
		for (int i = 0; i < LargeBoxes; i++)
		{
			long prize = unit * rng.Next(1, 11);
			if (i <= step)
			{
				win += prize;
			}
			score.Add(prize.ToString());
		}
		extra = " picks=\"" + string.Join(",", counts) + "\" pick=\"" + pick + "\"";
		return win;
	}

	// Three picks to start; "P_n" adds picks, "M_n" sets the multiplier; win = coins x multiplier.
	static long PickRound(System.Random rng, long unit, int boxes, List<string> score, out int step, out string extra)
	{
		int start = 3;
		int left = start;
		long coins = 0;
		int multi = 1;
		step = 0;
		for (int i = 0; i < boxes; i++)
		{
			string entry;
			int r = rng.Next(100);
			if (r < 55)
			{
				entry = (unit * rng.Next(1, 6)).ToString();
			}
			else if (r < 70)
			{
				entry = "M_" + rng.Next(2, 6);
			}
			else if (r < 82)
			{
				entry = "P_" + rng.Next(1, 3);
			}
			else
			{
				entry = "0";
			}
			if (left > 0)
			{
				left--;
				step = i;
				if (entry.StartsWith("M_"))
				{
					multi = int.Parse(entry.Substring(2));
				}
				else if (entry.StartsWith("P_"))
				{
					left += int.Parse(entry.Substring(2));
				}
				else
				{
					coins += long.Parse(entry);
				}
			}
			score.Add(entry);
		}
		extra = " start=\"" + start + "\"";
		return coins * multi;
	}

	static void Shuffle<T>(System.Random rng, List<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = rng.Next(i + 1);
			T temp = list[i];
			list[i] = list[j];
			list[j] = temp;
		}
	}
}

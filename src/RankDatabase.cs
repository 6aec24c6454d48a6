/*
 * Turns a medal total into a rank by walking per-rank medal costs in order, continuing with
 * eight-medal ranks past the end of the list, and caps the rank at MaxRank.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class RankDatabase : MonoBehaviour
{
	[Serializable]
	public class Rank
	{
		public int medals;
	}


	public struct Result
	{
		public int rank;
		public int nextRank;
		public int medalsInRank;
		public int medalsAcross;
	}


	public List<Rank> ranks;


	private static int maxRank = 50;
	private static int undefinedRankMedalsCount = 8;


	public static int MaxRank
	{
		get { return maxRank - 1; }
	}


	/// <summary>
	/// Indexes the list directly, with no eight-medal fallback for ranks past its end.
	/// </summary>
	public int GetMedalsForRank(int rank)
	{
		return this.ranks[rank].medals;
	}


	public Result GetRank(int medals) 
	{
		int medalsIterator = 0;
		Result result = new Result();

		// Example with ranks [3, 5] and 10 medals: both ranks fit, leaving 8 counted and rank 2;
		// then (10 - 8) / 8 gives 0 extra ranks and medalsAcross 2.
		for (int rank = 0; rank < this.ranks.Count; rank++)
		{
			Rank rankData = this.ranks[rank];
			result.medalsInRank = rankData.medals;

			if (medalsIterator + rankData.medals > medals)
			{
				result.medalsAcross = medals - medalsIterator;
				break;
			}

			medalsIterator += rankData.medals;
			result.rank++;
		}

		// Using default medal for undefined ranks
		if (result.rank == this.ranks.Count)
		{
			result.medalsInRank = RankDatabase.undefinedRankMedalsCount;
			int undefinedRanks = (medals - medalsIterator) / result.medalsInRank;
			result.rank += undefinedRanks;
			result.medalsAcross = medals - (medalsIterator + (undefinedRanks * result.medalsInRank));
		}

		// Clamping leaves medalsAcross as computed, so a capped result can still carry leftover
		// medals.
		if (result.rank >= RankDatabase.MaxRank)
		{
			result.rank = RankDatabase.MaxRank;
			result.nextRank = (result.rank + 1);
		}
		else
		{
			result.nextRank = (result.rank + 1);
		}
		return result;
	}


	public bool IsRankResultMaxedOut(Result result)
	{
		return result.rank == RankDatabase.MaxRank && result.medalsAcross == 0;
	}
}

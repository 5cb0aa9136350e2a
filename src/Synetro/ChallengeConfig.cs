/*
 * Holds challenge settings read from JSON under the ChallengeConfig provider key. The two Get
 * methods look up per-rank rewards and per-version expiration dates in private lists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Synetro;

namespace Synetro
{
    [ConfigProvider("ChallengeConfig")]
    public class ChallengeConfig
    {
        [JsonSerializable("IsAvailable")]
        public bool IsAvailable { get; set; }

        [JsonSerializable("LevelNrRequiredForChallenge")]
        public int LevelNrRequiredForChallenge { get; set; }

        [JsonSerializable("DurationInMinutes")]
        public int DurationInMinutes { get; set; }

        [JsonSerializable("PeriodId")]
        public int PeriodId { get; set; }

        [JsonSerializable("Rewards", typeof(ChallengeRewardConfig))]
        private List<ChallengeRewardConfig> Rewards { get; set; }

        [JsonSerializable("ExpirationDates", typeof(ChallengeExpirationConfig))]
        private List<ChallengeExpirationConfig> ExpirationDates { get; set; }

        /// <summary>
        /// Returns the entry whose Rank matches, otherwise the first entry. For example, with ranks
        /// 1 to 3 listed in order, asking for rank 5 returns the rank 1 entry.
        /// </summary>
        public ChallengeRewardConfig GetRewardConfig(int rank)
        {
            var reward = Rewards.Find(r => r.Rank == rank);
            return reward != null ? reward : Rewards[0];
        }

        /// <summary>
        /// Parses the matching entry's date as yyyy-MM-dd with invariant culture, which gives
        /// midnight of that day. A version with no entry gets the current UTC time instead.
        /// </summary>
        public DateTime GetExpirationDateForVersion(int version)
        {
            var date = ExpirationDates.Find(e => e.Version == version);
            return date != null ? DateTime.ParseExact(date.ExpirationDate, "yyyy-MM-dd", CultureInfo.InvariantCulture) : DateTime.UtcNow;
        }
    }

    public class ChallengeRewardConfig
    {
        [JsonSerializable("Rank")]
        public int Rank { get; set; }

        [JsonSerializable("RequiredFriends")]
        public int RequiredFriends { get; set; }

        [JsonSerializable("Reward", typeof(ItemAmount))]
        public List<ItemAmount> Rewards { get; set; }
    }

    public class ChallengeExpirationConfig
    {
        [JsonSerializable("Version")]
        public int Version { get; set; }

        [JsonSerializable("ExpirationDate")]
        public string ExpirationDate { get; set; }
    }
}

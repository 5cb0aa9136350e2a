/*
 * Persisted per-key booster attention counts, stored under the settings key "bo" and merged with
 * another state.
 */
namespace PuzzleGame {
    using System.Collections.Generic;
    using Synetro;
    using UnityEngine;

    [SettingsProvider("bo")]
    public class BoosterManagerPersistableState : IPersistableState<BoosterManagerPersistableState> {

        private BoosterManagerPersistableState() {
            needAttention = new Dictionary<string, int>();
        }

        [JsonSerializable("att", typeof(int))]
        public Dictionary<string, int> needAttention { get; set; }
        
        /// <summary>
        /// Takes the union of keys, keeping the larger count where both states have one. For
        /// example, {a:1} merged with {a:3, b:2} becomes {a:3, b:2}. Keys found only in this state
        /// are left unchanged.
        /// </summary>
        public void MergeFromOther(BoosterManagerPersistableState newState, BoosterManagerPersistableState lastCloudState) {

            foreach (var pair in newState.needAttention) {
                if (!this.needAttention.ContainsKey(pair.Key)) {
                    this.needAttention.Add(pair.Key, pair.Value);
                } else {
                    this.needAttention[pair.Key] = Mathf.Max(pair.Value, this.needAttention[pair.Key]);
                }
            }
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using com.adjust.sdk;
using UnityEngine;

namespace Synetro {

	/// <summary>
	/// Runs timed features (such as "level-rush"): started when the server's schedule has one on
	/// for this player's targeting, or locally for a given play time. What runs is kept in each
	/// feature's own persisted state.
	/// </summary>
	public class FeatureManager {

		/// <summary>
		/// What the server targets its schedule by: the install's attribution, and any more
		/// parameters (null for none).
		/// </summary>
		public interface IFeatureManagerProvider {
			Hashtable AdditionalTargetingParameters { get; }
			AdjustAttribution GetAdjustAttribution { get; }
		}

		/// <summary>
		/// A run of a feature: which one and from when until when (UTC).
		/// </summary>
		public class FeatureScheduleInfo {
			[JsonSerializable("n")]
			public string Name { get; set; }

			[JsonSerializable("s")]
			public DateTime Start { get; set; }

			[JsonSerializable("e")]
			public DateTime End { get; set; }

			public override bool Equals(object obj) {
				var other = obj as FeatureScheduleInfo;
				return other != null && Name == other.Name && Start == other.Start && End == other.End;
			}

			public override int GetHashCode() {
				return Start.GetHashCode() ^ End.GetHashCode();
			}
		}

		/// <summary>
		/// A feature's persisted state; its RunningFeature has no Name while the feature isn't running.
		/// </summary>
		public interface IRunningFeaturePersistableState {
			string GetFeatureName();
			FeatureScheduleInfo RunningFeature { get; set; }
			DateTime ClientStartDate { get; set; }
		}

		public static FeatureManager Instance { get; private set; }

		public event Action<FeatureScheduleInfo> onFeatureEnded;

		readonly List<Func<IRunningFeaturePersistableState>> stateRetrievers = new List<Func<IRunningFeaturePersistableState>>();

		readonly IFeatureManagerProvider provider;

		public FeatureManager(IFeatureManagerProvider provider) {
			Instance = this;
			this.provider = provider;
		}

		public void RegisterFeaturePersistableStataRetriever(Func<IRunningFeaturePersistableState> retriever) {
			stateRetrievers.Add(retriever);
		}

		/// <summary>
		/// Starts the run the server has scheduled now.
		/// </summary>
		public void StartFeature(string name) {
			Start(GetState(name), GetScheduledRun(name));
		}

		public void StartLocalFeature(string name, IRunningFeaturePersistableState state, int maxPlayTimeSeconds) {
			DateTime now = DateTime.UtcNow;
			Start(state, new FeatureScheduleInfo { Name = name, Start = now, End = now.AddSeconds(maxPlayTimeSeconds) });
		}

		static void Start(IRunningFeaturePersistableState state, FeatureScheduleInfo run) {
			state.RunningFeature = run;
			state.ClientStartDate = DateTime.UtcNow;
		}

		/// <summary>
		/// The run is remembered as played, so the server's schedule doesn't start it again.
		/// </summary>
		public void EndFeature(string name) {
			FeatureScheduleInfo run = GetState(name).RunningFeature;
			SynetroPlayerPrefs.SetString(EndedRunKey(name), RunId(run));
			if (onFeatureEnded != null) {
				onFeatureEnded(run);
			}
		}

		/// <summary>
		/// True while the server has a run of the feature on that this player hasn't ended.
		/// </summary>
		public bool ShouldStart(string name) {
			FeatureScheduleInfo run = GetScheduledRun(name);
			return run != null && SynetroPlayerPrefs.GetString(EndedRunKey(name), "") != RunId(run);
		}

		public bool ShouldEnd(IRunningFeaturePersistableState state) {
			return state.RunningFeature.Name != null && DateTime.UtcNow >= state.RunningFeature.End;
		}

		public bool IsFeatureActiveOnClient(string name) {
			return GetState(name).RunningFeature.Name == name;
		}

		public int SecondsLeftToEnd(string name) {
			return Mathf.Max(0, (int)(GetState(name).RunningFeature.End - DateTime.UtcNow).TotalSeconds);
		}

		IRunningFeaturePersistableState GetState(string name) {
			foreach (var retriever in stateRetrievers) {
				IRunningFeaturePersistableState state = retriever();
				if (state.GetFeatureName() == name) {
					return state;
				}
			}
			throw new ArgumentException("No state registered for feature " + name);
		}

		FeatureScheduleInfo GetScheduledRun(string name) {
			DateTime now = DateTime.UtcNow;
			foreach (var scheduled in FeatureScheduleServer.GetSchedule(TargetingParameters())) {
				if (scheduled.Name == name && scheduled.Start <= now && now < scheduled.End) {
					return new FeatureScheduleInfo { Name = scheduled.Name, Start = scheduled.Start, End = scheduled.End };
				}
			}
			return null;
		}

		Hashtable TargetingParameters() {
			Hashtable parameters = provider.AdditionalTargetingParameters != null ? new Hashtable(provider.AdditionalTargetingParameters) : new Hashtable();
			parameters["network"] = provider.GetAdjustAttribution.network;
			return parameters;
		}

		static string EndedRunKey(string name) {
			return "FeatureEndedRun_" + name;
		}

		static string RunId(FeatureScheduleInfo run) {
			return run.Start.Ticks.ToString();
		}
	}
}

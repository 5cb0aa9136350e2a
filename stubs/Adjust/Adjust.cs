// Stand-in for the Adjust SDK's com.adjust.sdk.Adjust: tracked events are appended, one JSON
// object a line, to Adjust.log in the data folder, in place of being sent to Adjust's servers. No
// attribution server is reached, so every install is organic.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace com.adjust.sdk
{
	public static class Adjust
	{
		public static AdjustAttribution getAttribution()
		{
			return new AdjustAttribution { network = "Organic" };
		}

		public static void trackEvent(AdjustEvent adjustEvent)
		{
			var line = new Dictionary<string, object> { { "event", adjustEvent.eventToken }, { "parameters", adjustEvent.callbackParameters } };
			File.AppendAllText(Path.Combine(EngineHost.DataFolder, "Adjust.log"), JsonSerializer.Serialize(line) + "\n");
		}
	}
}

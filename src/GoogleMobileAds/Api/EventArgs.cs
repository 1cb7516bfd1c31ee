using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	/// <summary>
	/// Event arguments carrying the custom native template ad that the event concerns.
	/// </summary>
	public class CustomNativeEventArgs : System.EventArgs
	{
		public CustomNativeEventArgs ()
		{
		}
		public CustomNativeTemplateAd nativeAd { get; set; }

	}
	// 'Reward' is the class we use to store our reward received event arguments.
	public class Reward : System.EventArgs
	{
		public Reward ()
		{
		}

		// Type is a string representing a type, such as currency, or health
		public String Type { get; set; }
		
		// Amount is the amount of the Reward, such as 1, 5, or 200
		public Double Amount { get; set; }
	}

	// We will call this when we get a failed to load event
	public class AdFailedToLoadEventArgs : System.EventArgs
	{
		public AdFailedToLoadEventArgs ()
		{
		}
		
		/// <summary>
		/// Text describing why the ad failed to load.
		/// </summary>
		public String Message { get; set; }
	}
}

// Stand-in for the Google Mobile Ads Unity plug-in (GoogleMobileAds.Api): ads load at once and raise their events; nothing is shown.
using System;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight, Center }

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize(-1, 50);
		public static readonly AdSize MediumRectangle = new AdSize(300, 250);

		public int Width { get; }
		public int Height { get; }

		public AdSize(int width, int height) { Width = width; Height = height; }
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class Reward : EventArgs
	{
		public string Type { get; set; }
		public double Amount { get; set; }
	}

	public abstract class AdBase
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public string AdUnitId { get; }
		public bool Loaded { get; protected set; }
		public bool Destroyed { get; private set; }

		protected AdBase(string adUnitId) { AdUnitId = adUnitId; }

		public void LoadAd(AdRequest request)
		{
			if (Destroyed) return;
			Loaded = true;
			if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
		}

		public virtual void Destroy() { Destroyed = true; Loaded = false; }

		protected void RaiseOpening() { if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty); }

		protected void RaiseClosed() { if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty); }
	}

	public class BannerView : AdBase
	{
		public AdSize Size { get; }
		public AdPosition Position { get; }
		public bool Visible { get; private set; }

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base(adUnitId) { Size = adSize; Position = position; }

		public void Show() { Visible = Loaded; }

		public override void Destroy() { Visible = false; base.Destroy(); }
	}

	public class InterstitialAd : AdBase
	{
		public InterstitialAd(string adUnitId) : base(adUnitId) { }

		public bool IsLoaded() { return Loaded; }

		public void Show()
		{
			if (!Loaded) return;
			Loaded = false;
			// Both events fire back to back inside Show; with the real plug-in, OnAdClosed comes
			// only when the user dismisses the ad.
			RaiseOpening();
			RaiseClosed();
		}
	}
}

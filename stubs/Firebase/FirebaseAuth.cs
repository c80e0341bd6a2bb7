// Stand-in for Firebase Authentication (Firebase.Auth): anonymous sign-in completes at once with a new user.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase.Auth
{
	public interface IUserInfo
	{
		string DisplayName { get; }
		string Email { get; }
		Uri PhotoUrl { get; }
		string ProviderId { get; }
		string UserId { get; }
	}

	public class FirebaseUser : IUserInfo
	{
		public string DisplayName { get { return ""; } }
		public string Email { get { return ""; } }
		public Uri PhotoUrl { get { return null; } }
		public string ProviderId { get { return "firebase"; } }
		public string UserId { get; } = Guid.NewGuid().ToString("N").Substring(0, 28);
		public bool IsAnonymous { get { return true; } }
		public bool IsEmailVerified { get { return false; } }
		public IEnumerable<IUserInfo> ProviderData { get { return new IUserInfo[0]; } }

		/// <summary>
		/// Random Base64 and hex text in three dot-separated parts; unlike the signed ID token
		/// Firebase returns, no server can verify it.
		/// </summary>
		readonly string token = Convert.ToBase64String(Guid.NewGuid().ToByteArray()) + "." + Convert.ToBase64String(Guid.NewGuid().ToByteArray()) + "." + Guid.NewGuid().ToString("N");

		public Task ReloadAsync() { return Task.CompletedTask; }

		public Task<string> TokenAsync(bool forceRefresh) { return Task.FromResult(token); }
	}

	public class FirebaseAuth
	{
		public static FirebaseAuth DefaultInstance { get; } = new FirebaseAuth();

		public event EventHandler StateChanged;
		public event EventHandler IdTokenChanged;

		public FirebaseApp App { get { return FirebaseApp.DefaultInstance; } }
		public FirebaseUser CurrentUser { get; private set; }

		public Task<FirebaseUser> SignInAnonymouslyAsync()
		{
			if (CurrentUser == null) {
				CurrentUser = new FirebaseUser();
				Raise();
			}
			return Task.FromResult(CurrentUser);
		}

		public void SignOut()
		{
			CurrentUser = null;
			Raise();
		}

		void Raise()
		{
			if (StateChanged != null) StateChanged(this, EventArgs.Empty);
			if (IdTokenChanged != null) IdTokenChanged(this, EventArgs.Empty);
		}
	}
}

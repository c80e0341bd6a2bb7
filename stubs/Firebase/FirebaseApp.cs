// Stand-in for the Firebase Unity SDK core (Firebase.FirebaseApp): the dependency check answers available.
using System.Threading.Tasks;

namespace Firebase
{
	public enum DependencyStatus { Available, UnavailableOther }

	public class AppOptions { }

	public class FirebaseApp
	{
		internal static readonly FirebaseApp DefaultInstance = new FirebaseApp();

		public string Name { get { return "__FIRAPP_DEFAULT"; } }

		public static DependencyStatus CheckDependencies() { return DependencyStatus.Available; }

		public static Task FixDependenciesAsync() { return Task.CompletedTask; }
	}
}

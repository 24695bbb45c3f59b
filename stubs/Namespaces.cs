// Stand-in for the parts of the Prime31 and Google Play Games plug-ins that the scripts name:
// the namespaces their using lines need, and the multiplayer Invitation type.
namespace Prime31 { }
namespace Prime31.StateMachine { }
namespace Prime31.PIDController { }

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation
	{
	}
}

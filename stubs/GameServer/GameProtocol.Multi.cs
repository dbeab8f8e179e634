// Stand-in for the game's server: the protocols of the multi screens.
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
	public sealed partial class GameProtocol
	{
		// null: not a protocol of this part; else the error code (0: answered)
		private int? DispatchMulti( int pid, JsonObject param, User user, JsonObject data )
		{
			return null;
		}
	}
}

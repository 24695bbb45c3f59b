/*
 * Signature for handlers given a multiplayer invitation and whether to accept it automatically.
 */
using GooglePlayGames.BasicApi.Multiplayer;


namespace GooglePlayGames.BasicApi
{
	public delegate void InvitationReceivedDelegate( Invitation invitation, bool shouldAutoAccept );
}

/*
 * Signature for reporting a progress value for an id, with a callback taking a boolean result.
 */
using System;


namespace GooglePlayGames
{
	internal delegate void ReportProgress( string id, double progress, Action<bool> callback );
}

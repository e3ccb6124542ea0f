/*
 * Wraps a team for remote callers: GetUsersAsync passes the parameter dictionary unchanged to the
 * inner team, and RemoteWorker.Run reports the returned string through the caller's marshalable
 * completion source.
 */
using System;
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model;

namespace Zaldaren.ThreeSixty.Remoting.Server.Internal
{
    internal sealed class Team : MarshalByRefObject, Remoting.Model.ITeam
    {
        private readonly ThreeSixty.Model.ITeam team;

        public Team(ThreeSixty.Model.ITeam team)
        {
            this.team = team;
        }

        public void GetUsersAsync(IDictionary<string, string> parameters, MarshalableCompletionSource<string> marshalableCompletionSource)
        {
            RemoteWorker.Run(() => team.GetUsersAsync(parameters), marshalableCompletionSource, true);
        }
    }
}

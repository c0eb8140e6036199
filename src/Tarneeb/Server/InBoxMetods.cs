/*
 * Wraps three GameSparks log events around Facebook invites: recording a sender referral id,
 * fetching stored invites and marking receivers as accepted. The methods are static and
 * asynchronous, and errors are only logged. GetInvites passes the invite entries to a callback
 * supplied by the caller, and SetInvitesAccepted grants 20 hard currency for each accepted invite
 * the server counts.
 */
using System;
using System.Collections.Generic;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using Tarneeb.Data;
using Tarneeb.Utils;
using UnityEngine;

namespace Tarneeb.Server
{
    public class InBoxMetods
    {
        public InBoxMetods()
        {
        }


        /// <summary>
        /// refID is sent as the "SenderId" attribute of "addFacebookInvite"; success is only
        /// logged.
        /// </summary>
        public static void InsertInvites(string refID)
        {
            new LogEventRequest()
                .SetEventKey("addFacebookInvite")
                .SetEventAttribute("SenderId", refID)
                .Send(response =>
                {
                    if (response.HasErrors)
                    {
                        Debug.LogError("Error while addFacebookInvite!");
                    }
                    else
                    {
                        Debug.Log("Complete save referralID to rerver");
                    }
                });
        }

        /// <summary>
        /// backAction is invoked only on success, so a failed request leaves the caller without any
        /// callback.
        /// </summary>
        public static void GetInvites(Action<List<GSData>> backAction)
        {
            new LogEventRequest()
                .SetEventKey("getFacebookInvites")
                .Send(response =>
                {
                    if (response.HasErrors)
                    {
                        Debug.LogError("Error while getFacebookInvites!");
                    }
                    else
                    {
                        List<GSData> listInvites = new List<GSData>();
                        // Copies the "invites" entries, in order, into a new list before handing
                        // them to the callback.
                        foreach (GSData invites in response.ScriptData.GetGSDataList("invites"))
                        {
                            listInvites.Add(invites);
                        }

                        ActionHelper.CallAction(backAction, listInvites);
                    }
                });
        }

        public static void SetInvitesAccepted(List<string> listinvites)
        {
            new LogEventRequest()
                .SetEventKey("setFacebookInviteAccepted")
                .SetEventAttribute("receiverIds", listinvites)
                .Send(response =>
                {
                    if (response.HasErrors)
                    {
                        Debug.LogError("Error while setFacebookInviteAccepted!");
                    }
                    else
                    {
                        // The count stays nullable, so no currency is granted when the key is
                        // absent.
                        int? count = response.ScriptData.GetInt("count");
                        if (count != null)
                        {
                            // Worked example: a count of 3 grants 20 * 3 = 60 hard currency.
                            PlayerData.Instance.ChangeHardCurrency(20 * (int) count);
                        }
                    }
                });
        }
    }
}

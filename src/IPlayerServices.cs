/*
 * Player service contract covering connection state, login and logout, showing achievements and
 * Connected and Disconnected callbacks. It also reads the player name and id and sends plain or
 * attributed events keyed by a string.
 */
using System.Collections.Generic;
using System;

public interface IPlayerServices
{
    bool ConnectedNow { get; }
    bool AlreadyConnected();

	void Login ();
	void Logout ();
    void LoginLogout ();
	void ShowAchievements ();

    System.Action Connected { get; set; }
    System.Action Disconnected { get; set; }

	string GetPlayerName ();
	string GetPlayerID ();
	void Event(string key);
	void EventAttributed (string key, Dictionary<string, object> attributes );
}

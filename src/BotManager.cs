using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lists the scene's bots; a bot that becomes someone's ally is dropped.
/// </summary>
public class BotManager : MonoBehaviour
{
	private static BotManager instance;

	public static BotManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<BotManager>();
			}
			return instance;
		}
	}

	public List<Bot> bots;

	private void Awake()
	{
		bots = new List<Bot>(FindObjectsOfType<Bot>());
	}

	public void RemoveBot(Bot bot)
	{
		if (bot != null)
		{
			bots.Remove(bot);
		}
	}
}

/*
 * Serializable holder for a single list of integer args.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TeamMode
{
	public List<int> args;

}

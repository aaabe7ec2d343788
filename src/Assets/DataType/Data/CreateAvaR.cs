/*
 * Wraps a single PlayerPackage_R holding skillStone, money and chip counts.
 */
using UnityEngine;

public class CreateAvaR
{

    public PlayerPackage_R player;
}

/*
 * Holds one list of PlayerPackage_R2 records and has no logic.
 */
using UnityEngine;
using MiniJSON;
using System.Collections.Generic;

public class LoadSaveDataPackage
{

    public List<PlayerPackage_R2> list;



}

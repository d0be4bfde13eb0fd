using UnityEngine;

public class TreasureChestUnit : BaseUnit
{
}

using UnityEngine;

public class YellowPharmacyCtr : PharmacyCtr
{
}

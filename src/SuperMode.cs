using UnityEngine;

public class SuperMode
{
}

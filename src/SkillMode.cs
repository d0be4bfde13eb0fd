using UnityEngine;

public class SkillMode
{
}

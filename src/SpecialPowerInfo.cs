using System;
using UnityEngine;

//this class is serialized in the inspector so the content is editable in the editor
[Serializable]
public class SpecialPowerInfo
{
    public SpecialType SpecialType;
    public int Ammount;
}

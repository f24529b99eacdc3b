/*
 * Data-free inspector property attribute that marks a field by its type alone.
 */
using UnityEngine;

namespace WelbeVel.UI
{
    public class MenuNameAttribute : PropertyAttribute
    {
        public MenuNameAttribute()
        {
        }
    }
}

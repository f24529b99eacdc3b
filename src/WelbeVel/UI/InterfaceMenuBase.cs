/*
 * Broadcasts menu state changes by reflection. A MenuState value maps to an interface type and a
 * method name, and that method is invoked on every component of that interface type on the given
 * transform. MenuSettings only holds two flags with their defaults.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace WelbeVel.UI
{
    public class MenuSettings 
    {
        public bool closeParent = false;
        public bool saveInHistory = true;    
    }
    public static class MenuUtilitys
    {
        public static void InterfaceFunctionCall (Transform transform, MenuState state)
        {
            switch (state){
                case MenuState.Open:
                InterfaceFunctionCall <IMenuClose> (transform, "MenuOpen");
                break;
                case MenuState.Close:
                InterfaceFunctionCall <IMenuDisable> (transform, "MenuClose");
                break;
                case MenuState.Disable:
                InterfaceFunctionCall <IMenuOpen> (transform, "MenuDisable");
                break;
            }
        }
        
        public static void InterfaceFunctionCall <T> (Transform transform, string methodName, object[] paratmeters = null) where T : class {
            
            T[] interfaces = transform.GetComponents <T> ();
            if (interfaces == null) return;
            
            // GetMethod finds only public methods, so a missing name makes the whole call a silent
            // no-op.
            MethodInfo methodInfo = typeof(T).GetMethod(methodName);
            if (methodInfo == null)  return;
            
            foreach (T component in interfaces){
                // paratmeters is passed on unchanged; null suits methods that take no arguments.
                if (interfaces != null)
                methodInfo.Invoke(component, paratmeters);
                
            }
            
        }
    }
}

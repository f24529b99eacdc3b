/*
 * Serializable pairing of a multi-line expression string with a UI Text element.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.Serialize;

namespace WelbeVel.UI
{
    [Serializable]
    public class PageExpressionInfo
    {
        [TextArea] public string PageExpression;
        public Text PageText;
    }
}

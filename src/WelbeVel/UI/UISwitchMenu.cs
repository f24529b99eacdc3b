/*
 * Extends the toggle group so that each index also shows one menu RectTransform and hides the
 * others. Each menu is told through MenuUtilitys.InterfaceFunctionCall whether it is now Visable
 * or hidden. After switching, OnIndexChanged is raised and every page-number text is rewritten
 * from its expression.
 */
using UnityEngine;

namespace WelbeVel.UI
{
    public partial class UISwitchMenu : UIToggleGroup
    {
        public RectTransform[] Menus;
        public PageExpressionInfo[] PageExpressions;
        public UnityEngine.Events.UnityEvent<int> OnIndexChanged;
        protected RectTransform CurrentMenu;

        protected override int MaxSelection
        {
            get
            {
                // Uses the larger of the button and menu counts, so pages can exist without
                // buttons: 0 buttons and 5 menus give 5. Both arrays must be non-null.
                int a = UIButtons.Length;
                int b = Menus.Length;
                return (a <= b) ? b : a;
            }
        }

        public virtual void DisableAllMenus()
        {
            foreach(var t in Menus)
                if(t != null)
                    t.gameObject.SetActive(false);
        }

        public override void SetSelection(int index)
        {
            base.SetSelection(index);

            if (Menus == null)
                return;
            
            for (int i = 0; i < Menus.Length; i++)
            {
                RectTransform menu = Menus[i];
                if (menu == null)
                    continue;

                // SelectedIndex equals index here, because the base call has just stored it.
                menu.gameObject.SetActive(i == SelectedIndex);
                
                MenuUtilitys.InterfaceFunctionCall(menu.transform, (i == SelectedIndex) ? MenuState.Visable : MenuState.Hide);
            }

            // For an index out of range, CurrentMenu keeps the previous menu, so {CurrentName}
            // still shows that menu's name.
            if (index >= 0 && index < Menus.Length)
                CurrentMenu = Menus[index];

            if(OnIndexChanged != null)
                OnIndexChanged.Invoke(index);

            SetPageText(index, PageExpressions);
        }

        public virtual void SetPageText(int index, PageExpressionInfo pageExpressionInfo)
        {
            if(pageExpressionInfo == null || pageExpressionInfo.PageText == null)
                return;
            
            // Page numbers are shown from 1: the expression "{Current}/{Total}" at index 1 with 4
            // pages becomes "2/4".
            string text = pageExpressionInfo.PageExpression.Replace("{Current}", (index + 1).ToString());
            text = text.Replace("{Total}", MaxSelection.ToString());
            text = text.Replace("{CurrentName}", CurrentMenu != null ? CurrentMenu.name : string.Empty);
            
            pageExpressionInfo.PageText.text = text;
        }

        public virtual void SetPageText(int index, PageExpressionInfo[] pageExpressionInfo)
        {
            // The array must be non-null; null entries, or entries without a text, are skipped by
            // the single overload.
            foreach(var t in pageExpressionInfo)
                SetPageText(index, t);
        }
    }
}

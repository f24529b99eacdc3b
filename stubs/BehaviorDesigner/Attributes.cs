// Stand-in for Behavior Designer's task attributes (BehaviorDesigner.Runtime.Tasks): editor hints, kept as plain data.
using System;

namespace BehaviorDesigner.Runtime.Tasks
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TaskCategoryAttribute : Attribute { public readonly string Category; public TaskCategoryAttribute(string category) { Category = category; } }

    [AttributeUsage(AttributeTargets.Class)]
    public class TaskDescriptionAttribute : Attribute { public readonly string Description; public TaskDescriptionAttribute(string description) { Description = description; } }

    [AttributeUsage(AttributeTargets.Class)]
    public class TaskIconAttribute : Attribute { public readonly string IconPath; public TaskIconAttribute(string iconPath) { IconPath = iconPath; } }

    [AttributeUsage(AttributeTargets.Class)]
    public class HelpURLAttribute : Attribute { public readonly string URL; public HelpURLAttribute(string url) { URL = url; } }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public readonly string Tooltip; public TooltipAttribute(string tooltip) { Tooltip = tooltip; } }

    [AttributeUsage(AttributeTargets.Field)]
    public class RequiredFieldAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SharedRequiredAttribute : Attribute { }
}

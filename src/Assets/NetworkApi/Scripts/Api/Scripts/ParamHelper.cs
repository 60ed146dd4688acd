using System;

namespace Assets.NetworkApi.Scripts.Api.Scripts
{
    class CustomAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    class QuotationField : CustomAttribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    class SkipeIfEmptyField : CustomAttribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    class EscapeURLString : CustomAttribute
    {
    }

    /// <summary>
    /// Marks a class whose fields the debug dump prints nested, not as one value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    class PrintedClass : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    class FieldNotEmpty : Attribute
    {

    }
}

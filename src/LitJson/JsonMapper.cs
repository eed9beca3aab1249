/*
 * Holds reflected member metadata and declares untyped delegates for importing and exporting
 * values.
 */
using System;
using System.Reflection;

namespace LitJson
{
    struct PropertyMetadata {
        public MemberInfo Info;
        public bool       IsField;
        public Type       Type;
    }

    internal delegate object ImporterFunc (object input);

    delegate void ExporterFunc (object obj, JsonWriter writer);

}

/*
 * Plain holder of three public strings, with no behavior or checks.
 */
using System;
using System.Xml.Serialization;

namespace MediaScout
{
    public class Person
    {
        public string Name;
        public string Type;
        public string Role;
    }
}

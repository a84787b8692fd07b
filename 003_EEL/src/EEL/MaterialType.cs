/*
 * Recognises material type strings by exact membership in three public lists, each holding an
 * upper-case and a capitalised spelling. A canonical name is exposed for each type.
 */
using System.Collections.Generic;

namespace EEL
{
    public sealed class MaterialType
    {
        public static List<string> Concretes = new List<string>() { "CONC", "Concrete" };
        public static List<string> Steels = new List<string>() { "STEEL", "Steel" };
        public static List<string> Users = new List<string>() { "USER", "User" };

        public static string Concrete = "Concrete";
        public static string Steel = "Steel";
        public static string User = "User";

        public static bool IsConcrete(string str)
        {
            // List.Contains compares ordinally, so "steel" or "CONC " with a trailing space is
            // rejected. The lists are mutable, so adding to one widens its check.
            return Concretes.Contains(str);
        }

        public static bool IsSteel(string str)
        {
            return Steels.Contains(str);
        }

        public static bool IsUser(string str)
        {
            return Users.Contains(str);
        }

        public static List<string> GetValidTypes()
        {
            // Builds a new list on each call, with six entries ordered concrete, steel, user.
            var strings = new List<string>();
            strings.AddRange(Concretes);
            strings.AddRange((Steels));
            strings.AddRange((Users));
            return strings;
        }
    }
}

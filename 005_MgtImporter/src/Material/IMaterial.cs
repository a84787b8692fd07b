/*
 * Declares the material contract: a numbered, typed, named material with heat, plasticity, unit
 * and mass fields, a property string, and mapping from type text to MaterialType.
 */
using System;

namespace MgtImporter.Material
{
    public enum MaterialType
    {
        CONC,
        USER,
        STEEL
    }
    public interface IMaterial
    {
        int No { get; }
        MaterialType Type { get; }
        string NameRegistered { get; }
        double SPHEAT { get; }
        double HEATCO { get; }
        string PLAST { get; }
        string TUNIT { get; }
        double BMASS { get; }
        string GetProperty();
       MaterialType GetMaterialTypeText(string type);
    }
}

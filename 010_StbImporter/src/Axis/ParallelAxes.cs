/*
 * Reads the axis part of an STB XML document into objects. Axes builds one ParallelAxes for each
 * StbParallelAxes child of the element it gets. Each ParallelAxes reads its group name, X and Y
 * origin and angle, then builds one ParallelAxis for each StbParallelAxis child. Each ParallelAxis
 * reads id, name, distance, an optional guid and an optional list of node IDs. Every child lookup
 * uses the STB namespace from XmlUtil and keeps document order. The ParallelAxes and ParallelAxis
 * properties are set only in their constructors.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace StbImporter.Axis
{
    /// <summary>
    /// 平行通芯クラス
    /// </summary>
    public class ParallelAxes
    {
        /// <summary>
        /// グループ名
        /// </summary>
        public string GroupName { get; }
        /// <summary>
        /// X座標
        /// </summary>
        public double X { get; }
        /// <summary>
        /// Y座標
        /// </summary>
        public double Y { get; }
        /// <summary>
        /// 角度
        /// </summary>
        public double Angle { get; }
        /// <summary>
        /// 平行軸リスト
        /// </summary>
        public IReadOnlyList<ParallelAxis> Axes { get; }
        /// <summary>
        /// 平行通芯クラスのコンストラクタ
        /// </summary>
        /// <param name="xElement"></param>
        public ParallelAxes(XElement xElement)
        {
            // When a required attribute is absent, Attribute returns null and reading Value throws
            // NullReferenceException. X, Y and angle below behave the same way.
            GroupName = xElement.Attribute("group_name").Value;
            // Numbers are parsed with the invariant culture, so "." decimals work on every locale.
            X = double.Parse(xElement.Attribute("X").Value, CultureInfo.InvariantCulture);
            Y = double.Parse(xElement.Attribute("Y").Value, CultureInfo.InvariantCulture);
            Angle = double.Parse(xElement.Attribute("angle").Value, CultureInfo.InvariantCulture);
            // Only StbParallelAxis children in the STB namespace count, and other children are
            // ignored. With no such children, Axes is an empty list.
            var parallelAxes = xElement.Elements(XmlUtil.STBNameSpace + "StbParallelAxis");
            var list1 = new List<ParallelAxis>();
            for (int num = 0; num < parallelAxes.Count(); num++)
            {
                list1.Add(new ParallelAxis(parallelAxes.ElementAt(num)));
            }
            Axes = list1;
        }
    }

    /// <summary>
    /// 平行通芯の軸クラス
    /// </summary>
    public class ParallelAxis : Model.IStbModel
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; }
        /// <summary>
        /// GUID
        /// </summary>
        public string GUID { get; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; }
        /// <summary>
        /// 距離
        /// </summary>
        public double Distance { get; }
        /// <summary>
        /// 節点IDリスト
        /// </summary>
        public IReadOnlyList<int> NodeIdList { get; }
        /// <summary>
        /// 平行通芯の軸のコンストラクタ
        /// </summary>
        /// <param name="xElement"></param>
        public ParallelAxis(XElement xElement)
        {
            // id, name and distance are required in the same way, and a non-numeric id or distance
            // throws FormatException.
            ID = int.Parse(xElement.Attribute("id").Value);
            Name = xElement.Attribute("name").Value;
            Distance = double.Parse(xElement.Attribute("distance").Value, CultureInfo.InvariantCulture);

            var xAttribute = xElement.Attribute("guid");
            // Without a guid attribute, GUID stays null.
            if (xAttribute != null) GUID = xAttribute.Value;

            var stbNodeIdList = xElement.Element(XmlUtil.STBNameSpace + "StbNodeIdList");
            // When StbNodeIdList is absent, NodeIdList stays null. An empty StbNodeIdList gives an
            // empty list instead.
            if (stbNodeIdList != null)
            {
                var list1 = new List<int>();
                for (int num = 0; num < stbNodeIdList.Elements(XmlUtil.STBNameSpace + "StbNodeId").Count(); num++)
                {
                    // Node IDs keep document order, so ids 12, 5, 7 give [12, 5, 7].
                    var Id = int.Parse(stbNodeIdList.Elements(XmlUtil.STBNameSpace + "StbNodeId").ElementAt(num).Attribute("id").Value);
                    list1.Add(Id);
                }
                NodeIdList = list1;
            }
        }
    }

    public class Axes
    {
        public IReadOnlyList<ParallelAxes> ParallelAxes;

        public Axes(XElement xElement)
        {
            var parallelAxes = xElement.Elements(XmlUtil.STBNameSpace + "StbParallelAxes");
            // When no StbParallelAxes children exist, Elements returns an empty sequence, which
            // gives an empty list.
            if (!(parallelAxes is null))
            {
                var list1 = new List<ParallelAxes>();
                for (int num = 0; num < parallelAxes.Count(); num++)
                {
                    list1.Add(new ParallelAxes(parallelAxes.ElementAt(num)));
                }
                ParallelAxes = list1;
            }
        }
    }
}

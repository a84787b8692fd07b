/*
 * Turns a set of curves, one joint type and optional joint stiffness values into three Grasshopper
 * trees with matching paths: divided curves, joint type codes and stiffness values.
 * DividedGHCurves must be filled from outside before the Get methods are called, because nothing
 * in this class fills it. If it stays empty, the Get methods return empty trees. Each Get method
 * walks the branches of DividedGHCurves and writes one entry per segment under the branch path
 * extended by the segment index. Because of this, the curve, type and stiffness outputs line up
 * path by path. Reparameterize changes the input curves themselves.
 */
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;
using Rhino.Geometry;

namespace EEL
{
    /// <summary>
    /// 線分細分化コンポーネントと
    /// Intersect Curvesコンポーネントを
    /// 同時に設定する処理のためのフロントエンドAPIクラス
    /// </summary>
    public class CurveSetting
    {
        /// <summary>
        /// 接合タイプ
        /// 固-固, ピン-固定, 固定-ピン, ピン-ピン, 直接入力から選択してください。
        /// 直接入力とした場合はJointStiffnessインプットに回転剛性を入力してください。
        /// </summary>
        public int JointType { get; }

        /// <summary>
        /// 元の線分の両端への割り当て or 全線分への割り当て
        /// </summary>
        public bool AssignJointTypeToAllSegments { get; set; }

        /// <summary>
        /// 回転剛性ベクトル型
        /// EEL.JointStiffnessComponent からの入力値数は最大4個
        /// 値が足りない場合は剛体が割り当てられる
        /// </summary>
        public JointStiffness JointStiffness { get; set; } = new JointStiffness();

        /// <summary>
        /// 入力された細分化前の線分
        /// </summary>
        public List<Curve> InitialCurves { get; private set; } = new List<Curve>();

        /// <summary>
        /// 細分化後の線分
        /// 第一引数に値を保存しないとDataTreeとしての分岐構造が維持されないことに注意を要する
        /// </summary>
        public GH_Structure<GH_Curve> DividedGHCurves { get; set; } = new GH_Structure<GH_Curve>();

        /// <summary>
        /// デフォルトのコンストラクタ
        /// </summary>
        public CurveSetting() { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="crvs">細分化前線分</param>
        /// <param name="jointType">接合タイプ</param>
        /// <param name="setAll">True=全線分への割当 / False=元の線分の両端への割当</param>
        public CurveSetting(IEnumerable<Curve> crvs, int jointType, bool setAll)
        {
            // ToList builds a new list but keeps the caller's Curve instances, so Reparameterize
            // later changes those same objects.
            this.InitialCurves = crvs.ToList();
            this.JointType = jointType;
            this.AssignJointTypeToAllSegments = setAll;
        }

        /// <summary>
        /// パラメータを[0, 1]にリパラメータライズ
        /// </summary>
        public void Reparameterize()
        {
            // Each curve's domain is set in place to [0, 1], so parameter 0.5 is the middle of the
            // parameter range whatever the original domain was.
            this.InitialCurves.ForEach(x => x.Domain = new Interval(0, 1));
        }

        /// <summary>
        /// SNAPインプットの線分情報を返す
        /// 細分後の各線分を分岐ごとに要素番号を付けたパスへ格納し直す
        /// </summary>
        /// <returns></returns>
        public GH_Structure<GH_Curve> GetCurve()
        {
            var tree = new GH_Structure<GH_Curve>();
            // Paths[i] and Branches[i] share an index, so each branch is read together with its
            // own path.
            for (int i = 0; i < this.DividedGHCurves.Branches.Count; i++)
            {
                List<GH_Curve> branch = this.DividedGHCurves.Branches[i];
                GH_Path path = this.DividedGHCurves.Paths[i];
                for (int j = 0; j < branch.Count; j++)
                {
                    // Each segment gets its own path: a branch {0;1} holding three segments
                    // becomes {0;1;0}, {0;1;1} and {0;1;2}.
                    tree.Append(this.DividedGHCurves.get_DataList(i)[j], path.AppendElement(j));
                }
            }
            return tree;
        }

        /// <summary>
        /// 細分後の各線分の両端への接合タイプ情報を返す
        /// </summary>
        /// <returns></returns>
        public GH_Structure<GH_Number> GetJointTypes()
        {
            var tree = new GH_Structure<GH_Number>();
            for (int i = 0; i < this.DividedGHCurves.Branches.Count; i++)
            {
                List<GH_Curve> branch = this.DividedGHCurves.Branches[i];
                GH_Path path = this.DividedGHCurves.Paths[i];

                // With the all-segments rule, every segment gets the raw JointType code unchanged.
                if (this.AssignJointTypeToAllSegments)
                {
                    for (int j = 0; j < branch.Count; j++)
                    {
                        tree.Append(new GH_Number(this.JointType), path.AppendElement(j));
                    }
                }
                else
                {
                    // A branch with one segment holds both original ends, so it takes the full
                    // JointType code, as in the all-segments case.
                    if (branch.Count == 1)
                    {
                        tree.Append(new GH_Number(this.JointType), path.AppendElement(0));
                    }
                    else
                    {
                        // The default 0 means fixed. It stays 0 for JointType 0 and for any code
                        // the switch does not list, so both outer ends come out fixed.
                        int startSideType = 0;
                        int endSideType = 0;
                        switch (this.JointType)
                        {
                            // A pin on the start side is coded 1 on the first segment, and a pin
                            // on the end side is coded 2 on the last segment. For example,
                            // JointType 3 with four segments gives 1, 0, 0, 2.
                            case 1: // ピン-固定
                                startSideType = 1;
                                break;
                            case 2: // 固定-ピン
                                endSideType = 2;
                                break;
                            case 3: // ピン-ピン
                                startSideType = 1;
                                endSideType = 2;
                                break;
                            case 4: // 直接入力
                                startSideType = 4;
                                endSideType = 4;
                                break;
                        }

                        GH_Path p = path.AppendElement(0);
                        tree.Append(new GH_Number(startSideType), p);
                        // Interior segments always get 0, so inner division points stay rigid
                        // under the ends-only rule.
                        for (int j = 1; j < branch.Count - 1; j++)
                        {
                            p = path.AppendElement(j);
                            tree.Append(new GH_Number(0), p);
                        }
                        // This branch has at least two segments, so the last index is never the
                        // same as the first.
                        p = path.AppendElement(branch.Count - 1);
                        tree.Append(new GH_Number(endSideType), p);
                    }
                }
            }
            return tree;
        }


        /// <summary>
        /// 相対剛性の場合の剛性値を取得
        /// </summary>
        /// <returns></returns>
        public GH_Structure<GH_Number> GetJointStiffness()
        {
            // Only JointType 4 (direct input) produces stiffness data. Every other type returns an
            // empty tree, even if stiffness values were set.
            if (this.JointType != 4) // 直接入力の場合のみ
                return new GH_Structure<GH_Number>();

            var tree = new GH_Structure<GH_Number>();
            for (int i = 0; i < this.DividedGHCurves.Branches.Count; i++)
            {
                var branch = this.DividedGHCurves.Branches[i];
                var path = this.DividedGHCurves.Paths[i];

                if (this.AssignJointTypeToAllSegments)
                {
                    for (int j = 0; j < branch.Count; j++)
                    {
                        var p = path.AppendElement(j);
                        // With the all-segments rule, every segment gets the complete stiffness
                        // list.
                        tree.AppendRange(this.JointStiffness.ToGHNumberList(), p);
                    }
                }
                else
                {
                    // A single segment holds both original ends, so it gets the complete stiffness
                    // list.
                    if (branch.Count == 1)
                    {
                        // As in the other cases, a single segment's values go on the branch path
                        // with its element index appended.
                        tree.AppendRange(this.JointStiffness.ToGHNumberList(), path.AppendElement(0));
                    }
                    else
                    {
                        // Under the ends-only rule, the first segment gets the clone from
                        // CloneOnlyStartSide, interior segments get a stiffness built from
                        // FixValue alone, and the last segment gets the clone from
                        // CloneOnlyEndSide. This follows the same start/interior/end pattern as
                        // GetJointTypes.
                        var jsStart = this.JointStiffness.CloneOnlyStartSide(JointStiffness.FixValue);

                        var p = path.AppendElement(0);
                        tree.AppendRange(jsStart.ToGHNumberList(), p);

                        var fix = new JointStiffness(JointStiffness.FixValue);
                        for (int j = 1; j < branch.Count - 1; j++)
                        {
                            p = path.AppendElement(j);
                            tree.AppendRange(fix.ToGHNumberList(), p);
                        }

                        var jsEnd = this.JointStiffness.CloneOnlyEndSide(JointStiffness.FixValue);
                        p = path.AppendElement(branch.Count - 1);
                        tree.AppendRange(jsEnd.ToGHNumberList(), p);
                    }
                }
            }
            return tree;
        }
    }
}

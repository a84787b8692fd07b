/*
 * Holds four joint stiffness values in the fixed order KRyi, KRyj, KRzi, KRzj, each defaulting to
 * 1.0. Only the list constructor validates its input, so the other constructors and the setters
 * accept any number, negatives included. The clone helpers return new instances that replace one
 * end's pair. ToGHNumberList emits the values in the order the list constructor reads them, so the
 * two round-trip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel.Types;

namespace EEL
{
    public sealed class JointStiffness
    {
        // NOTE: モデルの材端条件を自由（ピン）にする場合の数値
        public static readonly double PinValue = 0.0;

        // NOTE: モデルの材端条件を固定（剛）にする場合の数値
        public static readonly double FixValue = 1.0;

        #region Properiety

        public double KRyi { get; set; } = 1.0;
        public double KRyj { get; set; } = 1.0;
        public double KRzi { get; set; } = 1.0;
        public double KRzj { get; set; } = 1.0;

        #endregion

        #region Constructor

        /// <summary>
        /// Leaves every value at its 1.0 default, which equals FixValue.
        /// </summary>
        public JointStiffness()
        {

        }

        public JointStiffness(double initialValue)
        {
            this.KRyi = initialValue;
            this.KRyj= initialValue;
            this.KRzi= initialValue;
            this.KRzj = initialValue;
        }

        public JointStiffness(double kRyi, double kRyj, double kRzi, double kRzj)
        {
            this.KRyi = kRyi;
            this.KRyj = kRyj;
            this.KRzi = kRzi;
            this.KRzj = kRzj;
        }

        public JointStiffness(IList<double> values)
        {
            ValidateValues(values);

            this.KRyi = values[0];
            this.KRyj = values[1];
            this.KRzi = values[2];
            this.KRzj = values[3];
        }

        #endregion

        #region Method

        /// <summary>始点側のみjを上書きして返す。</summary>
        public JointStiffness CloneOnlyStartSide(double endSideValue)
        {
            // Keeps the i values and sets both j values to the argument. For example, (0.3, 1,
            // 0.3, 1) with PinValue gives (0.3, 0, 0.3, 0), and the original is unchanged.
            return new JointStiffness(this.KRyi, endSideValue, this.KRzi, endSideValue);
        }

        /// <summary>終点側のみiを上書きして返す。</summary>
        public JointStiffness CloneOnlyEndSide(double startSideValue)
        {
            // Mirrors CloneOnlyStartSide: both i values take the argument and the j values are
            // kept.
            return new JointStiffness(startSideValue, this.KRyj, startSideValue, this.KRzj);
        }

        public List<GH_Number> ToGHNumberList()
        {
            return new List<GH_Number>(4)
            {
                new GH_Number(this.KRyi),
                new GH_Number(this.KRyj),
                new GH_Number(this.KRzi),
                new GH_Number(this.KRzj)
            };
        }

        private void ValidateValues(IList<double> values)
        {
            if (values == null)
            {
                throw new ArgumentNullException("JointStiffnessにnull値が設定されました。");
            }

            // Checks run in order: null, then a count of exactly four, then a minimum of zero. An
            // empty list therefore fails on count before Min could throw.
            if (values.Count != 4)
            {
                throw new ArgumentException("JointStiffnessは4つの値で指定してください。");
            }

            if (values.Min() < 0)
            {
                throw new ArgumentException("JointStiffnessは0以上の値を入力してください。");
            }
        }

        #endregion
    }
}

/*
 * Builds the stiffness of a 3D frame model from its elements, assembles it into skyline storage,
 * solves it and recovers support reactions. Make_tke handles frame or truss elements first and
 * then spring elements. For each element it appends a 12x12 transformation matrix to data.T or
 * data.Tspring, and a local and a global element matrix to data.eke_local and data.eke. It then
 * assembles that global matrix at once through Add_tks. The lists are read back by position, so
 * element l sits at index l and springs follow the frames at nElement + l. Add_tks also gathers
 * rows of fixed degrees of freedom into sparse lists, which ReactionForce multiplies by the
 * displacements that SolverCPlus writes to data.tu.
 */
using System;
using System.Collections.Generic;
using Grasshopper;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

using MATRIX;
using Matrix = MATRIX.Matrix;
using DATA;



namespace EEL
{
    public partial class ShellSolverComponent : GH_Component
    {
        /// <summary>
        /// Every coordinate difference is multiplied by dimension before use, so lengths and
        /// stiffnesses are in scaled units; rotational inputs are scaled by dimension squared, and
        /// ReactionForce divides the same factors back out. The frame loop must run first: it fills
        /// data.T and data.eke from index 0, and the spring loop then reads data.eke at l +
        /// data.nElement, which only lines up if both lists started empty.
        /// </summary>
        public void Make_tke()
        {
            Int32 ni, nj;
            double dx, dy, dz, l1, l2;
            double C1, E, G, A, Iz, Iy, GK, JointY0, JointTZ, JointZ0, JointTY;
            double eak, GAk, GJk;
            double c, s;

            #region Frame Element 다루기

            for (Int32 l = 0; l < data.nElement; l++)
            {
                #region 각 Geometry 부분 수집
                ni = data.elements[l].I; nj = data.elements[l].J;
                dx = (data.nodes[nj].X - data.nodes[ni].X) * dimension;
                dy = (data.nodes[nj].Y - data.nodes[ni].Y) * dimension;
                dz = (data.nodes[nj].Z - data.nodes[ni].Z) * dimension;

                l1 = dx * dx + dy * dy + dz * dz;
                l2 = Math.Sqrt(l1);

                // C1 is the length of the element's projection onto the XY plane, so c and s below
                // are the cosine and sine of its angle to that plane; for a vertical member C1 =
                // 0, giving c = 0 and s = ±1.
                double temp1 = dx * dx + dy * dy;
                C1 = Math.Sqrt(temp1);
                #endregion

                #region Material & Section 다루기
                // mat_no and sec_no are 1-based, so material 1 is materials[0]; -1 means none is
                // assigned and unit values are used instead. G comes from E and Poisson's ratio as
                // E / (2(1+nu)); for example nu = 0.25 gives G = 0.4E.
                if (data.elements[l].mat_no != -1)
                {
                    E = data.materials[data.elements[l].mat_no - 1].YoungRatio;
                    G = E / (2 * (1 + data.materials[data.elements[l].mat_no - 1].Poisson));
                }
                else
                {
                    E = 1;
                    G = 1;
                }

                #region Property가 없을 때 기본설정
                if (data.elements[l].sec_no != -1) // 선택된 프로퍼티 정보가 있다면
                {
                    A = data.sections[data.elements[l].sec_no - 1].A;
                    // Iy and Iz hold flexural rigidities, not bare moments of inertia: the
                    // section's Ix times E goes into Iy, and its Iy times E into Iz. The
                    // end-release formulas and Make_ekeR3 use these E-scaled values.
                    Iy = E * data.sections[data.elements[l].sec_no - 1].Ix;
                    Iz = E * data.sections[data.elements[l].sec_no - 1].Iy;
                    GK = data.sections[data.elements[l].sec_no - 1].K;
                }
                else // 해석모델에 Property 정보가 없으면, 강성행렬의 이상으로 인한 오류 방지 차원
                {
                    A = 1;
                    Iz = 1;
                    Iy = 1;
                    GK = 1; // 단위강성행렬 설정
                }
                #endregion
                data.elements[l].EIy = Iy;
                data.elements[l].EIz = Iz;
                eak = E * A;
                c = C1 / l2;
                s = dz / l2;
                GJk = G * GK;
                GAk = G * A;

                #endregion

                #region End Release 다루기
                // Each end-release value has three meanings. Exactly 1.0 is a rigid joint with
                // spring stiffness 4EI/L. Above 1.0 it is a rotational spring stiffness given
                // directly and scaled by dimension squared. Below 1.0 it is a fixity factor p,
                // turned into the stiffness p/(1-p)*4EI/L; p = 0.5 gives 4EI/L and p = 0 gives 0,
                // a pin. Make_ekeR3 receives the factor itself or the scaled stiffness, not the k
                // stored on the element.
                if (data.elements[l].JointYI == 1.0) // 강접합
                {
                    JointY0 = 1.0;
                    data.elements[l].kyi = 4 * Iy / l2;
                }
                else if (data.elements[l].JointYI > 1.0) // 회전 강성 직접 입력
                {
                    JointY0 = data.elements[l].JointYI * dimension * dimension;
                    data.elements[l].kyi = JointY0;
                }
                else // 강접합이 아닐 경우
                {
                    JointY0 = data.elements[l].JointYI;
                    data.elements[l].kyi = data.elements[l].JointYI / (1 - data.elements[l].JointYI) * 4 * Iy / l2;
                }

                // Same three-way rule for the J end, using EIy; JointTZ reaches Make_ekeR3 as the
                // j-end parameter for the y-bending terms.
                if (data.elements[l].JointYJ == 1.0) // 강접합
                {
                    JointTZ = 1.0;
                    data.elements[l].kyj = 4 * Iy / l2;
                }
                else if (data.elements[l].JointYJ > 1.0) // 회전 강성 직접 입력
                {
                    JointTZ = data.elements[l].JointYJ * dimension * dimension;
                    data.elements[l].kyj = JointTZ;
                }
                else // 강접합이 아닐 경우
                {
                    JointTZ = data.elements[l].JointYJ;
                    data.elements[l].kyj = data.elements[l].JointYJ / (1 - data.elements[l].JointYJ) * 4 * Iy / l2;
                }

                // Same rule for the other bending plane with EIz; JointZ0 and JointTY become the
                // i-end and j-end parameters of the z-bending terms in Make_ekeR3.
                if (data.elements[l].JointZI == 1.0) // 강접합
                {
                    JointZ0 = 1.0;
                    data.elements[l].kzi = 4 * Iz / l2;
                }
                else if (data.elements[l].JointZI > 1.0) // 회전 강성 직접 입력
                {
                    JointZ0 = data.elements[l].JointZI * dimension * dimension;
                    data.elements[l].kzi = JointZ0;
                }
                else // 강접합이 아닐 경우
                {
                    JointZ0 = data.elements[l].JointZI;
                    data.elements[l].kzi = data.elements[l].JointZI / (1 - data.elements[l].JointZI) * 4 * Iz / l2;
                }

                if (data.elements[l].JointZJ == 1.0) // 강접합
                {
                    JointTY = 1.0;
                    data.elements[l].kzj = 4 * Iz / l2;
                }
                else if (data.elements[l].JointZJ > 1.0) // 회전 강성 직접 입력
                {
                    JointTY = data.elements[l].JointZJ * dimension * dimension;
                    data.elements[l].kzj = JointTY;
                }
                else // 강접합이 아닐 경우
                {
                    JointTY = data.elements[l].JointZJ;
                    data.elements[l].kzj = data.elements[l].JointZJ / (1 - data.elements[l].JointZJ) * 4 * Iz / l2;
                }
                #endregion

                // Make_t must run before the stiffness routine, because Make_ekeR3 and
                // Make_eke_Truss read data.T[l] for this element. Type 0 gives full bending and
                // torsion; any other value gives an axial-only truss.
                Make_t(dx, dy, dz, l2, C1, c, s, l);

                if (data.elements[l].type == 0) // 프레임 요소
                    Make_ekeR3(eak, Iy, Iz, GAk, GJk, JointY0, JointTZ, JointZ0, JointTY, l, l2);
                else // 트러스 요소
                    Make_eke_Truss(eak, l, l2);

                // Add_tks reads data.eke[l], the matrix just appended, so frames occupy eke
                // indices 0 to nElement-1.
                Add_tks(ni, nj, l);
            }
            #endregion

            #region 스프링 요소 다루기


            for (Int32 l = 0; l < data.springelements.Count; l++)
            {
                #region 각 Geometry 부분 수집
                ni = data.springelements[l].I; nj = data.springelements[l].J;
                dx = (data.nodes[nj].X - data.nodes[ni].X) * dimension;
                dy = (data.nodes[nj].Y - data.nodes[ni].Y) * dimension;
                dz = (data.nodes[nj].Z - data.nodes[ni].Z) * dimension;

                l1 = dx * dx + dy * dy + dz * dz;
                l2 = Math.Sqrt(l1);

                double temp1 = dx * dx + dy * dy;
                C1 = Math.Sqrt(temp1);

                #endregion

                c = C1 / l2;
                s = dz / l2;

                double[] linearStiffness = data.springelements[l].Stiffness;
                // Only the last three spring constants are rotational and get the
                // dimension-squared factor. With dimension 10, a rotational stiffness of 5 becomes
                // 500, while a translational 5 stays 5. The Stiffness array must hold at least six
                // entries.
                double[] stiffness = new double[]{ linearStiffness[0], linearStiffness[1], linearStiffness[2],
                                linearStiffness[3] * dimension * dimension, linearStiffness[4] * dimension * dimension, linearStiffness[5] * dimension * dimension };
                Make_t_Spring(dx, dy, dz, l2, C1, c, s, l);

                // Type 0 uses all six constants; any other type uses only the first, along the
                // local axis (see Make_eke_TCSpring).
                if (data.springelements[l].type == 0) // 일반 스프링 요소
                    Make_eke_Spring(l, stiffness);
                else
                    Make_eke_TCSpring(l, stiffness);

                // Spring matrices were appended after all frame matrices, so spring l lives at
                // data.eke index l + nElement.
                Add_tks(ni, nj, l + data.nElement);
            }
            #endregion
        }

        /// <summary>
        /// 좌표 변환 행렬 구하기
        /// </summary>
        private void Make_t(double dx, double dy, double dz, double l1, double l2, double c, double s, Int32 l)
        {
            // The 12x12 transformation is block diagonal: the same 3x3 direction-cosine block from
            // data.Tcompo[l] is copied onto the four diagonal blocks, so translations and
            // rotations at both ends rotate alike. Only l is read, so data.Tcompo must already
            // hold one block per element, in element order.
            Matrix T1 = new Matrix(12, 12);

            T1[0, 0] = data.Tcompo[l][0, 0];
            T1[0, 1] = data.Tcompo[l][0, 1];
            T1[0, 2] = data.Tcompo[l][0, 2];
            T1[1, 0] = data.Tcompo[l][1, 0];
            T1[1, 1] = data.Tcompo[l][1, 1];
            T1[1, 2] = data.Tcompo[l][1, 2];
            T1[2, 0] = data.Tcompo[l][2, 0];
            T1[2, 1] = data.Tcompo[l][2, 1];
            T1[2, 2] = data.Tcompo[l][2, 2];

            T1[3, 3] = data.Tcompo[l][0, 0];
            T1[3, 4] = data.Tcompo[l][0, 1];
            T1[3, 5] = data.Tcompo[l][0, 2];
            T1[4, 3] = data.Tcompo[l][1, 0];
            T1[4, 4] = data.Tcompo[l][1, 1];
            T1[4, 5] = data.Tcompo[l][1, 2];
            T1[5, 3] = data.Tcompo[l][2, 0];
            T1[5, 4] = data.Tcompo[l][2, 1];
            T1[5, 5] = data.Tcompo[l][2, 2];

            T1[6, 6] = data.Tcompo[l][0, 0];
            T1[6, 7] = data.Tcompo[l][0, 1];
            T1[6, 8] = data.Tcompo[l][0, 2];
            T1[7, 6] = data.Tcompo[l][1, 0];
            T1[7, 7] = data.Tcompo[l][1, 1];
            T1[7, 8] = data.Tcompo[l][1, 2];
            T1[8, 6] = data.Tcompo[l][2, 0];
            T1[8, 7] = data.Tcompo[l][2, 1];
            T1[8, 8] = data.Tcompo[l][2, 2];

            T1[9, 9] = data.Tcompo[l][0, 0];
            T1[9, 10] = data.Tcompo[l][0, 1];
            T1[9, 11] = data.Tcompo[l][0, 2];
            T1[10, 9] = data.Tcompo[l][1, 0];
            T1[10, 10] = data.Tcompo[l][1, 1];
            T1[10, 11] = data.Tcompo[l][1, 2];
            T1[11, 9] = data.Tcompo[l][2, 0];
            T1[11, 10] = data.Tcompo[l][2, 1];
            T1[11, 11] = data.Tcompo[l][2, 2];

            // The matrix is appended, not stored by index, so data.T[l] matches element l only
            // when Make_t runs once per element, in order, from an empty list.
            data.T.Add(T1); // Add 함수는 배열의 요소를 추가하는 함수이다.
        }

        /// <summary>
        /// Builds the same block-diagonal matrix from data.TcompoSpring[l] and appends it to
        /// data.Tspring. Make_eke_Spring and Make_eke_TCSpring read it back at the same index l.
        /// </summary>
        private void Make_t_Spring(double dx, double dy, double dz, double l1, double l2, double c, double s, Int32 l)
        {
            Matrix T = new Matrix(12, 12);
            T[0, 0] = data.TcompoSpring[l][0, 0];
            T[0, 1] = data.TcompoSpring[l][0, 1];
            T[0, 2] = data.TcompoSpring[l][0, 2];
            T[1, 0] = data.TcompoSpring[l][1, 0];
            T[1, 1] = data.TcompoSpring[l][1, 1];
            T[1, 2] = data.TcompoSpring[l][1, 2];
            T[2, 0] = data.TcompoSpring[l][2, 0];
            T[2, 1] = data.TcompoSpring[l][2, 1];
            T[2, 2] = data.TcompoSpring[l][2, 2];

            T[3, 3] = data.TcompoSpring[l][0, 0];
            T[3, 4] = data.TcompoSpring[l][0, 1];
            T[3, 5] = data.TcompoSpring[l][0, 2];
            T[4, 3] = data.TcompoSpring[l][1, 0];
            T[4, 4] = data.TcompoSpring[l][1, 1];
            T[4, 5] = data.TcompoSpring[l][1, 2];
            T[5, 3] = data.TcompoSpring[l][2, 0];
            T[5, 4] = data.TcompoSpring[l][2, 1];
            T[5, 5] = data.TcompoSpring[l][2, 2];

            T[6, 6] = data.TcompoSpring[l][0, 0];
            T[6, 7] = data.TcompoSpring[l][0, 1];
            T[6, 8] = data.TcompoSpring[l][0, 2];
            T[7, 6] = data.TcompoSpring[l][1, 0];
            T[7, 7] = data.TcompoSpring[l][1, 1];
            T[7, 8] = data.TcompoSpring[l][1, 2];
            T[8, 6] = data.TcompoSpring[l][2, 0];
            T[8, 7] = data.TcompoSpring[l][2, 1];
            T[8, 8] = data.TcompoSpring[l][2, 2];

            T[9, 9] = data.TcompoSpring[l][0, 0];
            T[9, 10] = data.TcompoSpring[l][0, 1];
            T[9, 11] = data.TcompoSpring[l][0, 2];
            T[10, 9] = data.TcompoSpring[l][1, 0];
            T[10, 10] = data.TcompoSpring[l][1, 1];
            T[10, 11] = data.TcompoSpring[l][1, 2];
            T[11, 9] = data.TcompoSpring[l][2, 0];
            T[11, 10] = data.TcompoSpring[l][2, 1];
            T[11, 11] = data.TcompoSpring[l][2, 2];

            data.Tspring.Add(T);
        }

        /// <summary>
        /// 3D 부재요소 강성행렬 구하기 (단부 회전강성 반영)
        /// </summary>
        private void Make_ekeR3(double ea, double eiy, double eiz, double ga, double gk, double kyri, double kyrj, double kzri, double kzrj, Int32 l, double length)
		{
			// gl is the lower bound applied below to near-zero stiffness terms. The local DOF
			// order is ux, uy, uz, rx, ry, rz at node i (0-5), then the same at node j (6-11).
			double gl = 0.000001;

			double ae;
			double apZ, apY, apT;

			Matrix ke1 = new Matrix(12, 12);
			Matrix ke2 = new Matrix(12, 12);

            ae = ea / length;
			apT = gk / length;
			apY = eiy / length;
			apZ = eiz / length;

			double gy1, gy2, gz1, gz2;
			// aa1 and the others express a directly given rotational spring relative to 4EI/L, and
			// a/(1+a) turns it into a fixity factor in [0,1). For example, k = 4EI/L gives a = 1
			// and a factor of 0.5. Values already in [0,1], including 1.0 for a rigid joint, are
			// used as the factor directly.
			double aa1 = kyri / (4 * apY);
			double aa2 = kyrj / (4 * apY);
			double bb1 = kzri / (4 * apZ);
			double bb2 = kzrj / (4 * apZ);

			if (kyri >= 0.0 && kyri <= 1.0)
				gy1 = kyri;
			else
				gy1 = aa1 / (1 + aa1);

			if (kyrj >= 0.0 && kyrj <= 1.0)
				gy2 = kyrj;
			else
				gy2 = aa2 / (1 + aa2);

			if (kzri >= 0.0 && kzri <= 1.0)
				gz1 = kzri;
			else
				gz1 = bb1 / (1 + bb1);

			if (kzrj >= 0.0 && kzrj <= 1.0)
				gz2 = kzrj;
			else
				gz2 = bb2 / (1 + bb2);

			// z축 휨 성분 (고정도 계수 gz1, gz2)
			double denZ = 3 + gz1 + gz2 - gz1 * gz2;
			// These are the terms for a beam with end fixity g1, g2. With g1 = g2 = 1, denZ = 4
			// and they reduce to 12EI/L³, 6EI/L², 4EI/L and 2EI/L. With g1 = 0 (pin at i) and g2 =
			// 1, denZ = 4 again. Then kz11 = 3EI/L³, kz12 = kz22 = kz24 = 0, kz14 = 3EI/L² and
			// kz44 = 3EI/L: a pinned-fixed beam.
			double kz11 = 12 * eiz / Math.Pow(length, 3) * (gz1 + gz2 + 2 * gz1 * gz2) / denZ;
			double kz12 = 6 * eiz / Math.Pow(length, 2) * (2 * gz1 * (gz2 + 1) / denZ);
			double kz22 = 4 * eiz / length * gz1 * (gz2 + 3) / denZ;
			double kz14 = 6 * eiz / Math.Pow(length, 2) * (2 * gz2 * (gz1 + 1) / denZ);
			double kz24 = 2 * eiz / length * (4 * gz1 * gz2 / denZ);
			double kz44 = 4 * eiz / length * (gz2 * (gz1 + 3) / denZ);

			// y축 휨 성분 (고정도 계수 gy1, gy2)
			double denY = 3 + gy1 + gy2 - gy1 * gy2;
			// Same formulas for the other bending plane; ky12 and ky14 carry the opposite sign to
			// kz12 and kz14, matching how uz pairs with ry.
			double ky11 = 12 * eiy / Math.Pow(length, 3) * (gy1 + gy2 + 2 * gy1 * gy2) / denY;
			double ky12 = -6 * eiy / Math.Pow(length, 2) * (2 * gy1 * (gy2 + 1) / denY);
			double ky22 = 4 * eiy / length * gy1 * (gy2 + 3) / denY;
			double ky14 = -6 * eiy / Math.Pow(length, 2) * (2 * gy2 * (gy1 + 1) / denY);
			double ky24 = 2 * eiy / length * (4 * gy1 * gy2 / denY);
			double ky44 = 4 * eiy / length * (gy2 * (gy1 + 3) / denY);

			// 강성행렬의 특이성 방지를 위한 최소값
			if (apT < gl) apT = gl;
			// Any bending term whose magnitude is below gl is replaced by +gl, whatever its sign;
			// a pinned end therefore gets gl in place of the zero kz12, kz22 and kz24. Torsion is
			// raised only when it is below gl, and the axial term ae gets no lower bound.
			if (Math.Abs(kz11) < gl) kz11 = gl;
			if (Math.Abs(kz12) < gl) kz12 = gl;
			if (Math.Abs(kz22) < gl) kz22 = gl;
			if (Math.Abs(kz14) < gl) kz14 = gl;
			if (Math.Abs(kz24) < gl) kz24 = gl;
			if (Math.Abs(kz44) < gl) kz44 = gl;
			if (Math.Abs(ky11) < gl) ky11 = gl;
			if (Math.Abs(ky12) < gl) ky12 = gl;
			if (Math.Abs(ky22) < gl) ky22 = gl;
			if (Math.Abs(ky14) < gl) ky14 = gl;
			if (Math.Abs(ky24) < gl) ky24 = gl;
			if (Math.Abs(ky44) < gl) ky44 = gl;

			// Axial couples DOFs 0 and 6, and torsion couples 3 and 9. Bending in the local xy
			// plane couples 1, 5, 7 and 11, and bending in xz couples 2, 4, 8 and 10; every block
			// is symmetric.
			ke1[0, 0] = ae; ke1[0, 6] = -ae; ke1[6, 0] = -ae; ke1[6, 6] = ae;
			ke1[3, 3] = apT; ke1[3, 9] = -apT; ke1[9, 3] = -apT; ke1[9, 9] = apT;

			ke1[1, 1] = kz11; ke1[1, 5] = kz12; ke1[1, 7] = -kz11; ke1[1, 11] = kz14;
			ke1[5, 1] = kz12; ke1[5, 5] = kz22; ke1[5, 7] = -kz12; ke1[5, 11] = kz24;
			ke1[7, 1] = -kz11; ke1[7, 5] = -kz12; ke1[7, 7] = kz11; ke1[7, 11] = -kz14;
			ke1[11, 1] = kz14; ke1[11, 5] = kz24; ke1[11, 7] = -kz14; ke1[11, 11] = kz44;

			ke1[2, 2] = ky11; ke1[2, 4] = ky12; ke1[2, 8] = -ky11; ke1[2, 10] = ky14;
			ke1[4, 2] = ky12; ke1[4, 4] = ky22; ke1[4, 8] = -ky12; ke1[4, 10] = ky24;
			ke1[8, 2] = -ky11; ke1[8, 4] = -ky12; ke1[8, 8] = ky11; ke1[8, 10] = -ky14;
			ke1[10, 2] = ky14; ke1[10, 4] = ky24; ke1[10, 8] = -ky14; ke1[10, 10] = ky44;

            // ke2 = Tᵀ·ke1·T is the element matrix in global axes. It reads data.T[l], so Make_t
            // must already have appended this element's transformation. The local matrix goes into
            // eke_local at the same index as the global one.
            ke2 = data.T[l].Trans() * ke1 * data.T[l];

            data.eke_local.Add(ke1);
            data.eke.Add(ke2);
        }

        /// <summary>
        /// 3D 트러스 요소 강성행렬 구하기
        /// </summary>
        private void Make_eke_Truss(double ea, Int32 l, double length)
        {
            // Only the axial pair 0/6 gets EA/L. Every other DOF gets the token value esmall in
            // the same coupling pattern as a frame element, so a truss adds almost no bending or
            // torsion stiffness yet leaves no empty row. The element shares data.T and index l
            // with frame elements.
            Matrix tmp2D_local = new Matrix(12, 12);
            Matrix tmp_global = new Matrix(12, 12);

            double ae;
            double esmall = 0.000001; //작은값
            ae = ea / length;

            tmp2D_local[0, 0] = ae; tmp2D_local[0, 6] = -ae; tmp2D_local[6, 0] = -ae; tmp2D_local[6, 6] = ae;
            tmp2D_local[3, 3] = esmall; tmp2D_local[3, 9] = -esmall; tmp2D_local[9, 3] = -esmall; tmp2D_local[9, 9] = esmall;

            tmp2D_local[1, 1] = esmall; tmp2D_local[1, 5] = esmall; tmp2D_local[1, 7] = -esmall; tmp2D_local[1, 11] = esmall;
            tmp2D_local[5, 1] = esmall; tmp2D_local[5, 5] = esmall; tmp2D_local[5, 7] = -esmall; tmp2D_local[5, 11] = esmall;
            tmp2D_local[7, 1] = -esmall; tmp2D_local[7, 5] = -esmall; tmp2D_local[7, 7] = esmall; tmp2D_local[7, 11] = -esmall;
            tmp2D_local[11, 1] = esmall; tmp2D_local[11, 5] = esmall; tmp2D_local[11, 7] = -esmall; tmp2D_local[11, 11] = esmall;

            tmp2D_local[2, 2] = esmall; tmp2D_local[2, 4] = esmall; tmp2D_local[2, 8] = -esmall; tmp2D_local[2, 10] = esmall;
            tmp2D_local[4, 2] = esmall; tmp2D_local[4, 4] = esmall; tmp2D_local[4, 8] = -esmall; tmp2D_local[4, 10] = esmall;
            tmp2D_local[8, 2] = -esmall; tmp2D_local[8, 4] = -esmall; tmp2D_local[8, 8] = esmall; tmp2D_local[8, 10] = -esmall;
            tmp2D_local[10, 2] = esmall; tmp2D_local[10, 4] = esmall; tmp2D_local[10, 8] = -esmall; tmp2D_local[10, 10] = esmall;

            tmp_global = data.T[l].Trans() * tmp2D_local * data.T[l];
            data.eke_local.Add(tmp2D_local);
            data.eke.Add(tmp_global);
        }

        /// <summary>
        /// 강체 스프링 부재요소 생성
        /// </summary>
        private void Make_eke_Spring(Int32 l, double[] stiffness)
        {
            // For each of the six local directions, a nonzero constant k gives the two-node block
            // [k, -k; -k, k] between DOF index and index + 6. A zero constant puts 1 on both
            // diagonals with no coupling, so the nodes are not linked in that direction but
            // neither row is empty. Example: stiffness {1000, 0, ...} links local ux of both nodes
            // with 1000 and gives uy unit diagonals.
            Matrix tmp2D_local = new Matrix(12, 12);
            Matrix tmp_global = new Matrix(12, 12);

            for (Int32 index = 0; index < 6; index++)
            {
                if (stiffness[index] == 0)
                {
                    tmp2D_local[index, index] = 1;
                    tmp2D_local[index + 6, index + 6] = 1;
                }
                else
                {
                    tmp2D_local[index, index] = stiffness[index];
                    tmp2D_local[index, index + 6] = -stiffness[index];
                    tmp2D_local[index + 6, index] = -stiffness[index];
                    tmp2D_local[index + 6, index + 6] = stiffness[index];
                }
            }

            tmp_global = data.Tspring[l].Trans() * tmp2D_local * data.Tspring[l];
            data.eke_local.Add(tmp2D_local);
            data.eke.Add(tmp_global);
        }

        /// <summary>
        /// Translational 스프링 부재요소 생성
        /// </summary>
        private void Make_eke_TCSpring(Int32 l, double[] stiffness)
        {
            // Only local direction 0, along the spring axis, uses its constant, as the block [k,
            // -k; -k, k] between DOFs 0 and 6. Directions 1 to 5 always get unlinked unit
            // diagonals, whatever the array holds. A zero axial constant is placed as zero, unlike
            // in Make_eke_Spring.
            Matrix tmp2D_local = new Matrix(12, 12);
            Matrix tmp_global = new Matrix(12, 12);

            for (Int32 index = 0; index < 6; index++)
            {
                if (index == 0)
                {
                    tmp2D_local[index, index] = stiffness[index];
                    tmp2D_local[index, index + 6] = -stiffness[index];
                    tmp2D_local[index + 6, index] = -stiffness[index];
                    tmp2D_local[index + 6, index + 6] = stiffness[index];
                }
                else
                {
                    tmp2D_local[index, index] = 1;
                    tmp2D_local[index + 6, index + 6] = 1;
                }
            }

            tmp_global = data.Tspring[l].Trans() * tmp2D_local * data.Tspring[l];
            data.eke_local.Add(tmp2D_local);
            data.eke.Add(tmp_global);
        }

        /// <summary>
        /// 특정 부재요소의 강성행렬을 전체강성행렬로 합산(확장성 없음)
        /// </summary>
        private void Add_tk(Int32 ni, Int32 nj, Int32 l)
        {
            // Adds element l into the dense matrix data.tk, mapping local DOF m of node n to
            // global row 6*n + m; for ni = 2 and nj = 5, the element's rows go to 12-17 and 30-35.
            // dIndex is not consulted, so fixed DOFs are summed too.
            Int32 i, j;

            int[] TT = new int[12];

            TT[0] = 6 * ni + 0;
            TT[1] = 6 * ni + 1;
            TT[2] = 6 * ni + 2;
            TT[3] = 6 * ni + 3;
            TT[4] = 6 * ni + 4;
            TT[5] = 6 * ni + 5;

            TT[6] = 6 * nj + 0;
            TT[7] = 6 * nj + 1;
            TT[8] = 6 * nj + 2;
            TT[9] = 6 * nj + 3;
            TT[10] = 6 * nj + 4;
            TT[11] = 6 * nj + 5;

            for (i = 0; i < 12; i++)
                for (j = 0; j < 12; j++)
                    data.tk[TT[i], TT[j]] += data.eke[l][i, j];
        }

        /// <summary>
        /// TTD holds equation numbers from data.dIndex, with -1 for a fixed DOF, and TT holds the
        /// raw global DOF numbers 6*node + m. Only the lower triangle (row &gt;= column) of
        /// free-free terms is stored. Row m's entries run contiguously up to its diagonal at
        /// SkylineIndex[m], so column c sits at SkylineIndex[m] - m + c. For example,
        /// SkylineIndex[5] = 20 and column 3 give slot 18.
        /// </summary>
        private void Add_tks(Int32 ni, Int32 nj, Int32 l)
        {
            #region 기존 부재 스프링 부분
            Int32 mii, mjj;
            Int32 i, j;
            Int32 nii;
            Int32 cnt;
            Int32[] TT = new int[12];
            Int32[] TTD = new int[12];

            TTD[0] = data.dIndex[ni * 6 + 0];
            TTD[1] = data.dIndex[ni * 6 + 1];
            TTD[2] = data.dIndex[ni * 6 + 2];
            TTD[3] = data.dIndex[ni * 6 + 3];
            TTD[4] = data.dIndex[ni * 6 + 4];
            TTD[5] = data.dIndex[ni * 6 + 5];

            TTD[6] = data.dIndex[nj * 6 + 0];
            TTD[7] = data.dIndex[nj * 6 + 1];
            TTD[8] = data.dIndex[nj * 6 + 2];
            TTD[9] = data.dIndex[nj * 6 + 3];
            TTD[10] = data.dIndex[nj * 6 + 4];
            TTD[11] = data.dIndex[nj * 6 + 5];

            TT[0] = ni * 6 + 0;
            TT[1] = ni * 6 + 1;
            TT[2] = ni * 6 + 2;
            TT[3] = ni * 6 + 3;
            TT[4] = ni * 6 + 4;
            TT[5] = ni * 6 + 5;

            TT[6] = nj * 6 + 0;
            TT[7] = nj * 6 + 1;
            TT[8] = nj * 6 + 2;
            TT[9] = nj * 6 + 3;
            TT[10] = nj * 6 + 4;
            TT[11] = nj * 6 + 5;

            for (i = 0; i < 12; i++)
            {
                for (j = 0; j < 12; j++)
                {
                    mii = TTD[i]; // 강성 행렬의 행 인덱스
                    mjj = TTD[j]; // 강성 행렬의 열 인덱스

                    double stiffnessValue = data.eke[l][i, j];

                    if (mii >= mjj && mii != -1 && mjj != -1)
                    {
                        nii = data.SkylineIndex[mii] - mii + mjj;
                        data.tks[nii] += stiffnessValue;
                    }

                    // Nonzero terms in a fixed row are kept for reactions. StiffnessIndexOnFix[f]
                    // holds the raw DOF numbers of the columns, sorted ascending, and
                    // StiffnessValuesOnFix[f] holds the matching sums; f is the fixed DOF's
                    // position in IndexOfFixDegree. Fixed columns are recorded too. The DOF must
                    // appear in IndexOfFixDegree, since IndexOf otherwise returns -1 and indexing
                    // with it throws.
                    if (mii == -1 && stiffnessValue != 0)
                    {
                        Int32 indexOfFix = IndexOfFixDegree.IndexOf(TT[i]);
                        List<Int32> curDependTo = StiffnessIndexOnFix[indexOfFix];

                        if (curDependTo.Contains(TT[j]))
                        {
                            StiffnessValuesOnFix[indexOfFix][curDependTo.IndexOf(TT[j])] += stiffnessValue;
                        }
                        else
                        {
                            // curDependTo is the same list object as
                            // StiffnessIndexOnFix[indexOfFix], so an Insert grows its Count and
                            // cnt stays below it. That keeps the Add below from running a second
                            // time. Example: columns [3, 9, 14] with a new column 10 insert at
                            // position 2, giving [3, 9, 10, 14].
                            for (cnt = 0; cnt < curDependTo.Count; cnt++)
                            {
                                if (TT[j] < curDependTo[cnt])
                                {
                                    StiffnessIndexOnFix[indexOfFix].Insert(cnt, TT[j]);
                                    StiffnessValuesOnFix[indexOfFix].Insert(cnt, stiffnessValue);
                                    break;
                                }
                            }

                            if (cnt == curDependTo.Count)
                            {
                                StiffnessIndexOnFix[indexOfFix].Add(TT[j]);
                                StiffnessValuesOnFix[indexOfFix].Add(stiffnessValue);
                            }
                        }
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Uses the same index mapping as Add_tks but subtracts element l's terms, both from the
        /// skyline and from fixed-row entries that already exist. So, while data.eke[l] is
        /// unchanged, it takes those contributions back out of data.tks.
        /// </summary>
        private void Subtract_tks(Int32 ni, Int32 nj, Int32 l)
        {
            #region 기존 부재 스프링 부분
            Int32 mii, mjj;
            Int32 i, j;
            Int32 index;
            Int32 cnt;
            Int32[] TT = new int[12];
            Int32[] TTD = new int[12];

            TTD[0] = data.dIndex[ni * 6 + 0];
            TTD[1] = data.dIndex[ni * 6 + 1];
            TTD[2] = data.dIndex[ni * 6 + 2];
            TTD[3] = data.dIndex[ni * 6 + 3];
            TTD[4] = data.dIndex[ni * 6 + 4];
            TTD[5] = data.dIndex[ni * 6 + 5];

            TTD[6] = data.dIndex[nj * 6 + 0];
            TTD[7] = data.dIndex[nj * 6 + 1];
            TTD[8] = data.dIndex[nj * 6 + 2];
            TTD[9] = data.dIndex[nj * 6 + 3];
            TTD[10] = data.dIndex[nj * 6 + 4];
            TTD[11] = data.dIndex[nj * 6 + 5];

            TT[0] = ni * 6 + 0;
            TT[1] = ni * 6 + 1;
            TT[2] = ni * 6 + 2;
            TT[3] = ni * 6 + 3;
            TT[4] = ni * 6 + 4;
            TT[5] = ni * 6 + 5;

            TT[6] = nj * 6 + 0;
            TT[7] = nj * 6 + 1;
            TT[8] = nj * 6 + 2;
            TT[9] = nj * 6 + 3;
            TT[10] = nj * 6 + 4;
            TT[11] = nj * 6 + 5;

            for (i = 0; i < 12; i++)
            {
                for (j = 0; j < 12; j++)
                {
                    mii = TTD[i]; // 강성 행렬의 행 인덱스
                    mjj = TTD[j]; // 강성 행렬의 열 인덱스

                    double stiffnessValue = data.eke[l][i, j];

                    if (mii >= mjj && mii != -1 && mjj != -1)
                    {
                        index = data.SkylineIndex[mii] - mii + mjj;
                        data.tks[index] -= stiffnessValue;
                    }

                    if (mii == -1 && stiffnessValue != 0)
                    {
                        Int32 indexOfFix = IndexOfFixDegree.IndexOf(TT[i]);
                        List<Int32> curDependTo = StiffnessIndexOnFix[indexOfFix];

                        if (curDependTo.Contains(TT[j]))
                        {
                            StiffnessValuesOnFix[indexOfFix][curDependTo.IndexOf(TT[j])] -= stiffnessValue;
                        }
                        else
                        {
                            for (cnt = 0; cnt < curDependTo.Count; cnt++)
                            {
                                if (TT[j] < curDependTo[cnt])
                                {
                                    StiffnessIndexOnFix[indexOfFix].Insert(cnt, TT[j]);
                                    StiffnessValuesOnFix[indexOfFix].Insert(cnt, stiffnessValue);
                                    break;
                                }
                            }

                            if (cnt == curDependTo.Count)
                            {
                                StiffnessIndexOnFix[indexOfFix].Add(TT[j]);
                                StiffnessValuesOnFix[indexOfFix].Add(stiffnessValue);
                            }
                        }
                    }
                }
            }
            #endregion
        }
        #region Solver (C#)
        /// <summary>
        /// Copies the skyline matrix, the load vector tf, and the skyline index and height arrays
        /// into unmanaged memory. It then passes them to the native EELCppSolver.SkyLine together
        /// with their lengths and the free DOF count nFreedomD. The returned pointer is read as
        /// exactly nFreedomD doubles into data.tu, one displacement per equation number, which
        /// ReactionForce looks up through dIndex.
        /// </summary>
        private void SolverCPlus()
        {
            // 각 배열의 크기를 구합니다.
            int tksSize = data.tks.vec.Count();
            int tfSize = data.tf.vec.Count();
            int skylineIndexSize = data.SkylineIndex.Count();
            int skylineHeightSize = data.SkylineHeight.Count();

            // 배열 데이터를 복사할 메모리를 할당합니다.
            IntPtr tksPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(double)) * tksSize);
            IntPtr tfPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(double)) * tfSize);
            IntPtr skylineIndexPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(double)) * skylineIndexSize);
            IntPtr skylineHeightPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(double)) * skylineHeightSize);

            // 배열 데이터를 메모리에 복사합니다.
            Marshal.Copy(data.tks.vec, 0, tksPtr, tksSize);
            Marshal.Copy(data.tf.vec, 0, tfPtr, tfSize);
            Marshal.Copy(data.SkylineIndex, 0, skylineIndexPtr, skylineIndexSize);
            Marshal.Copy(data.SkylineHeight, 0, skylineHeightPtr, skylineHeightSize);

            // C++ 함수 호출
            IntPtr resultPtr = EELCppSolver.SkyLine(
                tksPtr, (Int32)tksSize, tfPtr, (Int32)tfSize, skylineIndexPtr, (Int32)skylineIndexSize, skylineHeightPtr, (Int32)skylineHeightSize, (Int32)data.nFreedomD);

            // 결과를 받을 배열을 할당하고 데이터를 복사합니다.
            double[] results = new double[data.nFreedomD];
            Marshal.Copy(resultPtr, results, 0, results.Length);
            data.tu.vec = results;

            // 메모리 해제
            Marshal.FreeCoTaskMem(tksPtr);
            // The input buffers are released only after the result has been copied into a new
            // managed array.
            Marshal.FreeCoTaskMem(tfPtr);
            Marshal.FreeCoTaskMem(skylineIndexPtr);
            Marshal.FreeCoTaskMem(skylineHeightPtr);
        }
        #endregion

        #region 반력(Reaction Force) 계산법
        /// <summary>
        /// dIndex == -1 marks a fixed DOF. F_hat collects loads applied directly to fixed DOFs;
        /// forces[f].No is a 0-based node index, so its six components land at 6*No to 6*No+5. Each
        /// reaction is the sum of stiffness times displacement over the fixed row's free columns,
        /// minus that applied load. Fixed columns are skipped, which treats their displacement as
        /// zero.
        /// </summary>
        public void ReactionForce()
        {
            int num = data.nFreedom; // 전체 자유도
            double[] bounforce = new double[data.boundaries.Count * 6];

            double[] F_hat = new double[num];

            for (int f = 0; f < data.forces.Count; f++)
            {
                int i = data.forces[f].No * 6;
                if (data.dIndex[i] == -1) F_hat[i] += data.forces[f].X;
                if (data.dIndex[i + 1] == -1) F_hat[i + 1] += data.forces[f].Y;
                if (data.dIndex[i + 2] == -1) F_hat[i + 2] += data.forces[f].Z;
                if (data.dIndex[i + 3] == -1) F_hat[i + 3] += data.forces[f].RX;
                if (data.dIndex[i + 4] == -1) F_hat[i + 4] += data.forces[f].RY;
                if (data.dIndex[i + 5] == -1) F_hat[i + 5] += data.forces[f].RZ;
            }
            for (int i = 0; i < data.boundaries.Count; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    int k = data.boundaries[i].No * 6 + j;

                    #region 고정 자유도에 관계된 강성값과 변위를 곱하여 전부 더한다.
                    // Free DOFs of a support node are skipped and keep a reaction of 0.
                    // Displacements are read from data.tu by equation number, so SolverCPlus must
                    // have run first.
                    if (data.dIndex[k] == -1)
                    {
                        Int32 indexOfFix = IndexOfFixDegree.IndexOf(k);
                        for (int n = 0; n < StiffnessIndexOnFix[indexOfFix].Count; n++)
                        {
                            if (data.dIndex[StiffnessIndexOnFix[indexOfFix][n]] != -1)
                                bounforce[i * 6 + j] += StiffnessValuesOnFix[indexOfFix][n] * data.tu[data.dIndex[StiffnessIndexOnFix[indexOfFix][n]]];
                        }
                        bounforce[i * 6 + j] -= F_hat[k];
                    }
                    #endregion
                }

                // Divides out the scaling applied when the model was built: forces by dimension,
                // moments by dimension squared. With dimension 10, a raw moment of 500 is reported
                // as 5.
                for (int j = 0; j < 6; j++)
                {
                    if (j < 3)
                        bounforce[i * 6 + j] /= dimension;
                    else
                        bounforce[i * 6 + j] /= (dimension * dimension);
                }
            }

            // Reactions are laid out six per support in boundary order: entry 6*i + j is component
            // j (X, Y, Z, RX, RY, RZ) of boundaries[i].
            ReactionForces = bounforce;
            data.reactionForces = bounforce;
        }

        /// <summary>
        /// Builds one tree branch per support, with path {i} matching boundaries[i]. Each branch
        /// holds the node point in unscaled model coordinates, followed by its six reaction
        /// components. It reads ReactionForces, so ReactionForce must have run for the current
        /// boundaries.
        /// </summary>
        private DataTree<GH_ObjectWrapper> GetReactionForceInfo()
        {
            List<Node> curNodes = new List<Node>(data.nodes);
            List<Boundary> curBoundaries = new List<Boundary>(data.boundaries);
            List<double> curReactionForces = new List<double>(ReactionForces);
            var info = new DataTree<GH_ObjectWrapper>();

            for (int i = 0; i < curBoundaries.Count; i++)
            {
                Node node = curNodes[curBoundaries[i].No];
                var P = new Rhino.Geometry.Point3d(node.X, node.Y, node.Z);

                info.AddRange(
                    new List<GH_ObjectWrapper>
                    {
                    new GH_ObjectWrapper(new GH_Point(P)),
                    new GH_ObjectWrapper(new GH_Number(curReactionForces[i*6])),
                    new GH_ObjectWrapper(new GH_Number(curReactionForces[i*6+1])),
                    new GH_ObjectWrapper(new GH_Number(curReactionForces[i*6+2])),
                    new GH_ObjectWrapper(new GH_Number(curReactionForces[i*6+3])),
                    new GH_ObjectWrapper(new GH_Number(curReactionForces[i*6+4])),
                    new GH_ObjectWrapper(new GH_Number(curReactionForces[i*6+5])),
                    }, new GH_Path(i));
            }

            return info;
        }
        #endregion
    }
}

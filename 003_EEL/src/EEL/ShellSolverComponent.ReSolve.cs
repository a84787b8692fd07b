/*
 * Supplies element-level routines for a shell solver component in Grasshopper, plus an iterative
 * re-solve for members that can only take force of one sign. bpartial4p, Point, Point3, Shpdd,
 * Shpbb and partial_n evaluate shape-function derivatives, triangle integration points and bending
 * matrices. Add_tks_3 and Add_tks_4 scatter element matrices into the skyline-stored global
 * stiffness data.tks. Rows for fixed DOFs go instead into the sparse lists StiffnessIndexOnFix and
 * StiffnessValuesOnFix, located through IndexOfFixDegree. ReSolve alternates SolverCPlus and
 * Stress with removing and restoring stiffness for type-filtered truss and spring elements,
 * stopping when no flag changes or maxIteration passes run out.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System.Linq;

using DATA;
using EEL;
using EEL.Analysis;


namespace EEL
{
    public partial class ShellSolverComponent : GH_Component
    {

        //############################################
        // ElementExclusion
        public bool[] ExclusionBools;
        /// <summary>
        /// Both exclusion arrays are filled only at the end of ReSolve; an entry is true when that
        /// element (or spring) ended excluded, i.e. its stiffness was subtracted from tks and its
        /// stress reset.
        /// </summary>
        public bool[] ExclusionSpringBools;

        //############################################
        // for ShellSolver
        private DATA.Data data;
        /// <summary>
        /// Upper bound on ReSolve passes; with 0 the loop body never runs, the flags stay all false
        /// and the reported re-solve count is 0.
        /// </summary>
        private int maxIteration;

        // IShellSolver
        public List<List<double>> StiffnessValuesOnFix;
        /// <summary>
        /// Parallel to IndexOfFixDegree: entry n is the ascending list of global DOF numbers
        /// (node*6+k) coupled to the n-th fixed DOF, and StiffnessValuesOnFix[n] holds the summed
        /// values at matching positions.
        /// </summary>
        public List<List<int>> StiffnessIndexOnFix;
        /// <summary>
        /// Global DOF numbers of fixed DOFs. Add_tks_* find a fixed row with IndexOf, so every DOF
        /// with dIndex -1 that an element touches must appear here, or the lookup gives -1 and the
        /// list access throws.
        /// </summary>
        public List<int> IndexOfFixDegree;

        /// <summary>
        /// Builds three 12-entry rows for a four-node element with three slots per node (slot n*3
        /// plus two others). It evaluates first (bx, by) and second (bxx, byy, bxy) natural
        /// derivatives of the twelve functions at (xi, eta). It maps each node's last two slots
        /// through the adjugate of jacobi (no division by its determinant), then mixes the five
        /// results with rows of T1 (3x2) and T2 (3x3). Only jacobi[0..1][0..1], T1[r][0..1] and
        /// T2[r][0..2] are read.
        /// </summary>
        public (List<double>, List<double>, List<double>) bpartial4p(List<List<double>> jacobi, double xi, double eta, List<List<double>> T1, List<List<double>> T2)
        {
            List<int> IETI = new List<int> { 0, 1, 2, 3, 4, 5, 6, 7, 8 };
            /*
            Local arguments:
                jacobi {2*2 list[list[]]} -- [Jacobi matrix] gm0.jacobi
                xi {double} -- [ξ-axis directinput] 1.xi
                eta {double} -- [η-axis directinput] 1.eta
            */
            // Shape function gradient
            List<double> bx = Create1DList(12);
            List<double> by = Create1DList(12);

            List<double> bxx = Create1DList(12);
            List<double> byy = Create1DList(12);
            List<double> bxy = Create1DList(12);

            //# Global coordinates
            bx[0] = 0.125 * (1 - eta) * (-3 + eta + 3 * xi * xi + eta * eta);
            // The factors show node order (-1,-1), (1,-1), (1,1), (-1,1) in (xi, eta). Worked: at
            // xi = eta = 0, bx[0] = 0.125*1*(-3) = -0.375 and bx[3] = +0.375.
            bx[1] = -0.125 * (1 - eta) * (1 - eta) * (1 + eta);
            bx[2] = -0.125 * (-1 - 2 * xi + 3 * xi * xi) * (1 - eta);
            bx[3] = -0.125 * (1 - eta) * (-3 + eta + 3 * xi * xi + eta * eta);
            bx[4] = 0.125 * (1 - eta) * (1 - eta) * (1 + eta);
            bx[5] = -0.125 * (-1 + 2 * xi + 3 * xi * xi) * (1 - eta);
            bx[6] = -0.125 * (1 + eta) * (-3 - eta + 3 * xi * xi + eta * eta);
            bx[7] = -0.125 * (1 + eta) * (1 + eta) * (1 - eta);
            bx[8] = -0.125 * (-1 + 2 * xi + 3 * xi * xi) * (1 + eta);
            bx[9] = 0.125 * (1 + eta) * (-3 - eta + 3 * xi * xi + eta * eta);
            bx[10] = 0.125 * (1 + eta) * (1 + eta) * (1 - eta);
            bx[11] = -0.125 * (-1 - 2 * xi + 3 * xi * xi) * (1 + eta);

            by[0] = 0.125 * (1 - xi) * (-3 + xi + xi * xi + 3 * eta * eta);
            by[1] = 0.125 * (1 - xi) * (-1 - 2 * eta + 3 * eta * eta);
            by[2] = 0.125 * (1 - xi) * (1 - xi) * (1 + xi);
            by[3] = 0.125 * (1 + xi) * (-3 - xi + xi * xi + 3 * eta * eta);
            by[4] = 0.125 * (1 + xi) * (-1 - 2 * eta + 3 * eta * eta);
            by[5] = -0.125 * (1 + xi) * (1 + xi) * (1 - xi);
            by[6] = -0.125 * (1 + xi) * (-3 - xi + xi * xi + 3 * eta * eta);
            by[7] = 0.125 * (1 + xi) * (-1 + 2 * eta + 3 * eta * eta);
            by[8] = 0.125 * (1 + xi) * (1 + xi) * (1 - xi);
            by[9] = -0.125 * (1 - xi) * (-3 + xi + xi * xi + 3 * eta * eta);
            by[10] = 0.125 * (1 - xi) * (-1 + 2 * eta + 3 * eta * eta);
            by[11] = -0.125 * (1 - xi) * (1 - xi) * (1 + xi);

            // Second derivatives in xi; slots 1, 4, 7 and 10 are identically zero. Worked: at xi =
            // 1, eta = -1, bxx[0] = 0.75*1*2 = 1.5.
            bxx[0] = 0.75 * xi * (1 - eta);
            bxx[1] = 0;
            bxx[2] = -0.25 * (-1 + 3 * xi) * (1 - eta);
            bxx[3] = -0.75 * xi * (1 - eta);
            bxx[4] = 0;
            bxx[5] = -0.25 * (1 + 3 * xi) * (1 - eta);
            bxx[6] = -0.75 * xi * (1 + eta);
            bxx[7] = 0;
            bxx[8] = -0.25 * (1 + 3 * xi) * (1 + eta);
            bxx[9] = 0.75 * xi * (1 + eta);
            bxx[10] = 0;
            bxx[11] = -0.25 * (-1 + 3 * xi) * (1 + eta);

            // Second derivatives in eta; the zero slots here are 2, 5, 8 and 11, the counterpart
            // of bxx.
            byy[0] = 0.75 * (1 - xi) * eta;
            byy[1] = 0.25 * (1 - xi) * (-1 + 3 * eta);
            byy[2] = 0;
            byy[3] = 0.75 * (1 + xi) * eta;
            byy[4] = 0.25 * (1 + xi) * (-1 + 3 * eta);
            byy[5] = 0;
            byy[6] = -0.75 * (1 + xi) * eta;
            byy[7] = 0.25 * (1 + xi) * (1 + 3 * eta);
            byy[8] = 0;
            byy[9] = -0.75 * (1 - xi) * eta;
            byy[10] = 0.25 * (1 - xi) * (1 + 3 * eta);
            byy[11] = 0;

            // Mixed derivative in xi and eta; at the centre bxy[0] = 0.125*4 = 0.5 and bxy[3] =
            // -0.5.
            bxy[0] = 0.125 * (4 - 3 * xi * xi - 3 * eta * eta);
            bxy[1] = 0.125 * (1 + 2 * eta - 3 * eta * eta);
            bxy[2] = 0.125 * (-1 - 2 * xi + 3 * xi * xi);
            bxy[3] = 0.125 * (-4 + 3 * xi * xi + 3 * eta * eta);
            bxy[4] = 0.125 * (-1 - 2 * eta + 3 * eta * eta);
            bxy[5] = 0.125 * (-1 + 2 * xi + 3 * xi * xi);
            bxy[6] = 0.125 * (4 - 3 * xi * xi - 3 * eta * eta);
            bxy[7] = 0.125 * (-1 + 2 * eta + 3 * eta * eta);
            bxy[8] = 0.125 * (1 - 2 * xi - 3 * xi * xi);
            bxy[9] = 0.125 * (-4 + 3 * xi * xi + 3 * eta * eta);
            bxy[10] = 0.125 * (1 - 2 * eta - 3 * eta * eta);
            bxy[11] = 0.125 * (1 + 2 * xi - 3 * xi * xi);

            // New coordinates
            List<double> bx1 = Create1DList(12); List<double> by1 = Create1DList(12);
            List<double> bxx1 = Create1DList(12); List<double> byy1 = Create1DList(12);
            List<double> bxy1 = Create1DList(12);

            // Per node, slot k passes through unchanged, while kx and ky become [j11, -j01; -j10,
            // j00] times the pair. Worked: jacobi = [[2,0],[0,1]] keeps the kx entry and doubles
            // the ky entry.
            for (int n = 0; n < 4; n++)
            {
                int k = n * 3, kx = n * 3 + 1, ky = n * 3 + 2;

                bx1[k] = bx[k];
                bx1[kx] = jacobi[1][1] * bx[kx] - jacobi[0][1] * bx[ky];
                bx1[ky] = -jacobi[1][0] * bx[kx] + jacobi[0][0] * bx[ky];

                by1[k] = by[k];
                by1[kx] = jacobi[1][1] * by[kx] - jacobi[0][1] * by[ky];
                by1[ky] = -jacobi[1][0] * by[kx] + jacobi[0][0] * by[ky];

                bxx1[k] = bxx[k];
                bxx1[kx] = jacobi[1][1] * bxx[kx] - jacobi[0][1] * bxx[ky];
                bxx1[ky] = -jacobi[1][0] * bxx[kx] + jacobi[0][0] * bxx[ky];

                byy1[k] = byy[k];
                byy1[kx] = jacobi[1][1] * byy[kx] - jacobi[0][1] * byy[ky];
                byy1[ky] = -jacobi[1][0] * byy[kx] + jacobi[0][0] * byy[ky];

                bxy1[k] = bxy[k];
                bxy1[kx] = jacobi[1][1] * bxy[kx] - jacobi[0][1] * bxy[ky];
                bxy1[ky] = -jacobi[1][0] * bxy[kx] + jacobi[0][0] * bxy[ky];
            }

            var BX_bxy2_0 = Create1DList(12);
            var BX_bxy2_1 = Create1DList(12);
            var BX_bxy2_2 = Create1DList(12);

            // T1 and T2 entries are copied to locals once so the twelve-step loop below does no
            // repeated nested list indexing.
            double T1_0_0 = T1[0][0];
            double T1_0_1 = T1[0][1];
            double T2_0_0 = T2[0][0];
            double T2_0_1 = T2[0][1];
            double T2_0_2 = T2[0][2];
            double T1_1_0 = T1[1][0];
            double T1_1_1 = T1[1][1];
            double T2_1_0 = T2[1][0];
            double T2_1_1 = T2[1][1];
            double T2_1_2 = T2[1][2];
            double T1_2_0 = T1[2][0];
            double T1_2_1 = T1[2][1];
            double T2_2_0 = T2[2][0];
            double T2_2_1 = T2[2][1];
            double T2_2_2 = T2[2][2];
            // Row r of the result at column i is T1[r][0]*bx1 + T1[r][1]*by1 + T2[r][0]*bxx1 +
            // T2[r][1]*byy1 + T2[r][2]*bxy1, all at column i; the tuple returns rows 0, 1, 2 in
            // order.
            for (int i = 0; i < 12; i++)
            {
                double BX_bx1_i = bx1[i];
                double BX_bxx1_i = bxx1[i];
                double BX_bxy1_i = bxy1[i];

                //# Calculate transformation matrix
                BX_bxy2_0[i] = T1_0_0 * BX_bx1_i + T1_0_1 * by1[i] + T2_0_0 * BX_bxx1_i + T2_0_1 * byy1[i] + T2_0_2 * BX_bxy1_i;
                BX_bxy2_1[i] = T1_1_0 * BX_bx1_i + T1_1_1 * by1[i] + T2_1_0 * BX_bxx1_i + T2_1_1 * byy1[i] + T2_1_2 * BX_bxy1_i;
                BX_bxy2_2[i] = T1_2_0 * BX_bx1_i + T1_2_1 * by1[i] + T2_2_0 * BX_bxx1_i + T2_2_1 * byy1[i] + T2_2_2 * BX_bxy1_i;
            }
            return (BX_bxy2_0, BX_bxy2_1, BX_bxy2_2);
        }

        //---------------------------------------

        //    点的坐标和权重
        public (double[] wegPoint, double[] coord) Point(int ic)
        {
            // Seven-point triangle rule in area coordinates: centroid, three edge midpoints, then
            // three vertices, with weights 0.45, 2/15 each and 0.05 each, summing to 1. The whole
            // weight array is returned each call, so the weight for point ic is wegPoint[ic]. An
            // ic outside 0..6 returns all-zero coordinates.
            double[] wegPoint = { 0.45, 0.13333333333333333, 0.13333333333333333, 0.13333333333333333, 0.05, 0.05, 0.05 };
            // 3次代数精度积分点的坐标
            double[] coord = new double[3];
            if (ic == 0)
            {
                coord[0] = 0.3333333333333333;
                coord[1] = 0.3333333333333333;
                coord[2] = 0.3333333333333333;
            }
            else if (ic == 1)
            {
                coord[0] = 0.5; coord[1] = 0.5; coord[2] = 0;
            }
            else if (ic == 2)
            {
                coord[0] = 0; coord[1] = 0.5; coord[2] = 0.5;
            }
            else if (ic == 3)
            {
                coord[0] = 0.5; coord[1] = 0.0; coord[2] = 0.5;
            }
            else if (ic == 4)
            {
                coord[0] = 1.0; coord[1] = 0.0; coord[2] = 0.0;
            }
            else if (ic == 5)
            {
                coord[0] = 0.0; coord[1] = 1.0; coord[2] = 0.0;
            }
            else if (ic == 6)
            {
                coord[0] = 0.0; coord[1] = 0.0; coord[2] = 1.0;
            }
            return (wegPoint, coord);
        }

        //	点的坐标和权重
        public (double[] wegPoint, double[] coord) Point3(int ic)
        {
            // Three-point rule at the edge midpoints with equal weights of 1/3; same return shape
            // as Point, and an ic outside 0..2 leaves coord all zero.
            double[] wegPoint = { 0.3333333333333333, 0.3333333333333333, 0.3333333333333333 };
            // 2次代数积分精度积分点的坐标
            double[] coord = new double[3];
            if (ic == 0)
            {
                coord[0] = 0.5; coord[1] = 0.5; coord[2] = 0;
            }
            else if (ic == 1)
            {
                coord[0] = 0; coord[1] = 0.5; coord[2] = 0.5;
            }
            else if (ic == 2)
            {
                coord[0] = 0.5; coord[1] = 0; coord[2] = 0.5;
            }
            return (wegPoint, coord);
        }

        /// <summary>
        /// Returns the 3x3 bending rigidity matrix E t^3/(12(1-poi^2)) times
        /// [[1,poi,0],[poi,1,0],[0,0,(1-poi)/2]], with t taken from f_tck(al, tck). Worked: eyg =
        /// 1, poi = 0.3, t = 1 gives d1 = 1/10.92 ≈ 0.0916 and a [2][2] entry of 0.35*0.0916 ≈
        /// 0.032.
        /// </summary>
        public List<List<double>> Shpdd(double eyg, double poi, double[] al, double tck)
        {
            double pi = f_tck(al, tck);
            List<List<double>> gm1 = Create2DList(3, 3);
            gm1[0][0] = 1; gm1[0][1] = poi;
            gm1[1][0] = poi; gm1[1][1] = 1;
            gm1[2][2] = (1 - poi) / 2;

            double d1 = eyg * (Math.Pow(pi, 3) / (12 * (1 - poi * poi)));

            // Scaling builds new lists through Select, so the unscaled gm1 is discarded rather
            // than modified in place.
            gm1 = gm1.Select(x => x.Select(y => y * d1).ToList()).ToList();
            return gm1;
        }


        /// <summary>
        /// Fills a 3x9 matrix for three nodes with three columns each: node nz owns columns 3nz,
        /// 3nz+1 and 3nz+2, fed by partial_n with i1 = 0, 1, 2. Rows 0, 1, 2 take i2 = 1, 2, 3, so
        /// every entry is one partial_n call with the same bx, cx, al and se.
        /// </summary>
        public List<List<double>> Shpbb(double[] bx, double[] cx, double[] al, double se)
        {
            List<List<double>> gn = Create2DList(3, 9);

            for (int nz = 0; nz < 3; nz++)
            {
                int k = 3 * nz;
                int kx = 1 + 3 * nz;
                //# Forth-square and shape function for partial derivative of local coordinate to axis
                int ky = 2 + 3 * nz;
                gn[0][k] = partial_n(nz, 0, 1, bx, cx, al, se);
                gn[1][k] = partial_n(nz, 0, 2, bx, cx, al, se);
                gn[2][k] = partial_n(nz, 0, 3, bx, cx, al, se);
                gn[0][kx] = partial_n(nz, 1, 1, bx, cx, al, se);
                gn[1][kx] = partial_n(nz, 1, 2, bx, cx, al, se);
                gn[2][kx] = partial_n(nz, 1, 3, bx, cx, al, se);
                gn[0][ky] = partial_n(nz, 2, 1, bx, cx, al, se);
                gn[1][ky] = partial_n(nz, 2, 2, bx, cx, al, se);
                gn[2][ky] = partial_n(nz, 2, 3, bx, cx, al, se);
            }
            return gn;
        }

        /// <summary>
        /// Chooses six coefficients tt by i1, using al (and c for i1 = 1, b for i1 = 2) at
        /// positions from Isift(2, k + m). It then contracts tt with pairwise products picked by
        /// i2: b with b for i2 = 1, c with c for 2, b with c for 3. The sum is divided by (2*se)^2.
        /// An i1 outside 0..2 leaves tt zero, and an i2 outside 1..3 returns 0.
        /// </summary>
        public double partial_n(int k, int i1, int i2, double[] b, double[] c, double[] al, double se)
        {
            // kai is twice se, so kai*kai = 4*se^2; worked: se = 0.5 gives a divisor of 1.
            double kai = 2 * se;
            List<double> tt = Create1DList(6);
            if (i1 == 0)
            {
                tt[0] = 2 * (al[Isift(2, k + 1)] + al[Isift(2, k + 2)]);
                tt[1] = -2 * al[Isift(2, k)];
                tt[2] = -2 * al[Isift(2, k)];
                tt[3] = 2 * (al[Isift(2, k)] - al[Isift(2, k + 1)]);
                tt[4] = 0;
                tt[5] = -2 * (al[Isift(2, k + 2)] - al[Isift(2, k)]);
            }
            else if (i1 == 1)
            {
                tt[0] = 2 * (c[Isift(2, k + 2)] * al[Isift(2, k + 1)] - c[Isift(2, k + 1)] * al[Isift(2, k + 2)]);
                tt[1] = 0;
                tt[2] = 0;
                tt[3] = 2 * c[Isift(2, k + 2)] * al[Isift(2, k)] + 0.5 * (c[Isift(2, k + 2)] - c[Isift(2, k + 1)]) * al[Isift(2, k + 2)];
                tt[4] = 0.5 * (c[Isift(2, k + 2)] - c[Isift(2, k + 1)]) * al[Isift(2, k)];
                tt[5] = -2 * c[Isift(2, k + 1)] * al[Isift(2, k)] + 0.5 * (c[Isift(2, k + 2)] - c[Isift(2, k + 1)]) * al[Isift(2, k + 1)];
            }
            else if (i1 == 2)
            {
                tt[0] = -2 * (b[Isift(2, k + 2)] * al[Isift(2, k + 1)] - b[Isift(2, k + 1)] * al[Isift(2, k + 2)]);
                tt[1] = 0;
                tt[2] = 0;
                tt[3] = -2 * b[Isift(2, k + 2)] * al[Isift(2, k)] - 0.5 * (b[Isift(2, k + 2)] - b[Isift(2, k + 1)]) * al[Isift(2, k + 2)];
                tt[4] = -0.5 * (b[Isift(2, k + 2)] - b[Isift(2, k + 1)]) * al[Isift(2, k)];
                tt[5] = 2 * b[Isift(2, k + 1)] * al[Isift(2, k)] - 0.5 * (b[Isift(2, k + 2)] - b[Isift(2, k + 1)]) * al[Isift(2, k + 1)];
            }

            double d1 = 0;
            if (i2 == 1)
            {
                double p0 = b[Isift(2, k)] * b[Isift(2, k)] * tt[0];
                double p1 = b[Isift(2, k + 1)] * b[Isift(2, k + 1)] * tt[1];
                double p2 = b[Isift(2, k + 2)] * b[Isift(2, k + 2)] * tt[2];
                double p3 = b[Isift(2, k)] * b[Isift(2, k + 1)] * tt[3];
                double p4 = b[Isift(2, k + 1)] * b[Isift(2, k + 2)] * tt[4];
                double p5 = b[Isift(2, k + 2)] * b[Isift(2, k)] * tt[5];
                // For i2 = 1 and 2 each cross product appears once and is doubled; for i2 = 3 both
                // orders b*c + c*b are summed explicitly, and the factor -2 is applied to the
                // whole sum instead.
                d1 = p0 + p1 + p2 + 2 * (p3 + p4 + p5);
                d1 = -1 * d1 / (kai * kai);
            }
            else if (i2 == 2)
            {
                double p0 = c[Isift(2, k)] * c[Isift(2, k)] * tt[0];
                double p1 = c[Isift(2, k + 1)] * c[Isift(2, k + 1)] * tt[1];
                double p2 = c[Isift(2, k + 2)] * c[Isift(2, k + 2)] * tt[2];
                double p3 = c[Isift(2, k)] * c[Isift(2, k + 1)] * tt[3];
                double p4 = c[Isift(2, k + 1)] * c[Isift(2, k + 2)] * tt[4];
                double p5 = c[Isift(2, k + 2)] * c[Isift(2, k)] * tt[5];
                d1 = p0 + p1 + p2 + 2 * (p3 + p4 + p5);
                d1 = -1 * d1 / (kai * kai);
            }
            else if (i2 == 3)
            {
                double p0 = b[Isift(2, k)] * c[Isift(2, k)] * tt[0];
                double p1 = b[Isift(2, k + 1)] * c[Isift(2, k + 1)] * tt[1];
                double p2 = b[Isift(2, k + 2)] * c[Isift(2, k + 2)] * tt[2];
                double p3 = (b[Isift(2, k)] * c[Isift(2, k + 1)] + b[Isift(2, k + 1)] * c[Isift(2, k)]) * tt[3];
                double p4 = (b[Isift(2, k + 1)] * c[Isift(2, k + 2)] + b[Isift(2, k + 2)] * c[Isift(2, k + 1)]) * tt[4];
                double p5 = (b[Isift(2, k + 2)] * c[Isift(2, k)] + b[Isift(2, k)] * c[Isift(2, k + 2)]) * tt[5];
                d1 = p0 + p1 + p2 + p3 + p4 + p5;
                d1 = -2 * d1 / (kai * kai);
            }
            return d1;
        }
        //---------------------------

        private void Add_tks_3(int ni, int nj, int nk /* node third */, List<List<double>> em)
        {
            // Adds an 18x18 element matrix for nodes ni, nj, nk (six DOFs each, in that order) to
            // the global system. eDofs maps each local row to its equation number, or -1 when
            // fixed. eNo keeps the raw DOF number node*6+k, used as the key for fixed rows.
            int h, i, j, it, jt;
            // エレメントの座標を抽出して保存↓
            int[] eDofs = new int[18]
            {
                data.dIndex[ni * 6], data.dIndex[ni * 6 + 1], data.dIndex[ni * 6 + 2], data.dIndex[ni * 6 + 3], data.dIndex[ni * 6 + 4], data.dIndex[ni * 6 + 5],
                data.dIndex[nj * 6], data.dIndex[nj * 6 + 1], data.dIndex[nj * 6 + 2], data.dIndex[nj * 6 + 3], data.dIndex[nj * 6 + 4], data.dIndex[nj * 6 + 5],
                data.dIndex[nk * 6], data.dIndex[nk * 6 + 1], data.dIndex[nk * 6 + 2], data.dIndex[nk * 6 + 3], data.dIndex[nk * 6 + 4], data.dIndex[nk * 6 + 5]
            };

            // eNo 節点固有の番号 (0 ~ nNode * 6 (3))
            int[] eNo = new int[18]
            {
                ni * 6, ni * 6 + 1, ni * 6 + 2, ni * 6 + 3, ni * 6 + 4, ni * 6 + 5,
                nj * 6, nj * 6 + 1, nj * 6 + 2, nj * 6 + 3, nj * 6 + 4, nj * 6 + 5,
                nk * 6, nk * 6 + 1, nk * 6 + 2, nk * 6 + 3, nk * 6 + 4, nk * 6 + 5
            };

            // Every pair (it, jt) is visited, so em must be a full 18x18 matrix; only the lower
            // triangle of free DOFs is stored, while fixed rows take all columns.
            for (it = 0; it < 18; it++)
            {
                for (jt = 0; jt < 18; jt++)
                {
                    i = eDofs[it];
                    j = eDofs[jt];
                    double e = em[it][jt];

                    // Free-free entries on or below the diagonal go to skyline slot
                    // SkylineIndex[i] - i + j, so SkylineIndex[i] addresses the diagonal of row i.
                    // Worked: SkylineIndex[5] = 20, j = 3 gives h = 18, two slots left of the
                    // diagonal.
                    if (i >= j && i != -1 && j != -1)
                    {
                        h = data.SkylineIndex[i] - i + j;
                        data.tks[h] += e;
                    }

                    // A fixed row stores its coupling to every column DOF, free or fixed, keyed by
                    // eNo rather than eDofs; exact zeros are skipped so they never create list
                    // entries.
                    if (i == -1 && e != 0)
                    {
                        int index = IndexOfFixDegree.IndexOf(eNo[it]);
                        List<int> fixIndexList = StiffnessIndexOnFix[index];
                        // An existing column key accumulates, so entries from several elements
                        // sharing the pair sum into one value.
                        if (fixIndexList.Contains(eNo[jt])) { StiffnessValuesOnFix[index][fixIndexList.IndexOf(eNo[jt])] += e; }
                        else
                        {
                            int iter;
                            // Inserts before the first larger key to keep keys ascending, with the
                            // value inserted at the same position so both lists stay parallel.
                            // Worked: keys [3, 8, 14] and new key 10 break at iter = 2, giving [3,
                            // 8, 10, 14].
                            for (iter = 0; iter < fixIndexList.Count; iter++)
                            {
                                if (eNo[jt] < fixIndexList[iter])
                                {
                                    StiffnessIndexOnFix[index].Insert(iter, eNo[jt]);
                                    StiffnessValuesOnFix[index].Insert(iter, e);
                                    break;
                                }
                            }
                            // fixIndexList is the same object as StiffnessIndexOnFix[index], so
                            // after an insert its Count has grown past iter. Equality holds only
                            // when no larger key was found (including an empty list), and then the
                            // pair is appended.
                            if (iter == fixIndexList.Count)
                            {
                                StiffnessIndexOnFix[index].Add(eNo[jt]);
                                StiffnessValuesOnFix[index].Add(e);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same scatter as Add_tks_3 for four nodes ni, nj, nk, nl, with a 24x24 em and 24-entry
        /// eDofs and eNo in that node order.
        /// </summary>
        private void Add_tks_4(int ni, int nj, int nk, int nl, List<List<double>> em)
        {
            int h, i, j, it, jt;
            // エレメントの座標を抽出して保存↓
            int[] eDofs = new int[24] {
                data.dIndex[ni*6],   data.dIndex[ni*6+1],  data.dIndex[ni*6+2],  data.dIndex[ni*6+3],  data.dIndex[ni*6+4],  data.dIndex[ni*6+5],
                data.dIndex[nj*6],   data.dIndex[nj*6+1],  data.dIndex[nj*6+2],  data.dIndex[nj*6+3],  data.dIndex[nj*6+4],  data.dIndex[nj*6+5],
                data.dIndex[nk*6],   data.dIndex[nk*6+1],  data.dIndex[nk*6+2],  data.dIndex[nk*6+3],  data.dIndex[nk*6+4],  data.dIndex[nk*6+5],
                data.dIndex[nl*6],   data.dIndex[nl*6+1],  data.dIndex[nl*6+2],  data.dIndex[nl*6+3],  data.dIndex[nl*6+4],  data.dIndex[nl*6+5]
            };

            // eNo 節点固有の番号 (0 ~ nNode * 6 (3))
            int[] eNo = new int[24] {
                ni*6,  ni*6+1,  ni*6+2,  ni*6+3,  ni*6+4,  ni*6+5,
                nj*6,  nj*6+1,  nj*6+2,  nj*6+3,  nj*6+4,  nj*6+5,
                nk*6,  nk*6+1,  nk*6+2,  nk*6+3,  nk*6+4,  nk*6+5,
                nl*6,  nl*6+1,  nl*6+2,  nl*6+3,  nl*6+4,  nl*6+5
            };

            for (it = 0; it < 24; it++)
            {
                for (jt = 0; jt < 24; jt++)
                {
                    i = eDofs[it];
                    j = eDofs[jt];
                    double e = em[it][jt];

                    // Same skyline rule as in Add_tks_3: only free pairs with i >= j, at
                    // SkylineIndex[i] - i + j.
                    if (i >= j && i != -1 && j != -1)
                    {
                        h = data.SkylineIndex[i] - i + j;
                        data.tks[h] += e;
                    }

                    // Fixed rows feed the sorted sparse lists exactly as in Add_tks_3, skipping
                    // exact zeros.
                    if (i == -1 && e != 0)
                    {
                        int index = IndexOfFixDegree.IndexOf(eNo[it]);
                        List<int> fixIndexList = StiffnessIndexOnFix[index];
                        if (fixIndexList.Contains(eNo[jt])) { StiffnessValuesOnFix[index][fixIndexList.IndexOf(eNo[jt])] += e; }
                        else
                        {
                            int iter;
                            for (iter = 0; iter < fixIndexList.Count; iter++)
                            {
                                if (eNo[jt] < fixIndexList[iter])
                                {
                                    StiffnessIndexOnFix[index].Insert(iter, eNo[jt]);
                                    StiffnessValuesOnFix[index].Insert(iter, e);
                                    break;
                                }
                            }
                            // Append case, reached only when the loop ran to the end without
                            // inserting.
                            if (iter == fixIndexList.Count)
                            {
                                StiffnessIndexOnFix[index].Add(eNo[jt]);
                                StiffnessValuesOnFix[index].Add(e);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// トラス要素の応力度データを見て繰り返し計算してください
        /// </summary>
        public void ReSolve()
        {
            // トラス要素の切り出し
            var truss_c = data.elements.Where(e => e.type == 2).ToArray();
            // Truss candidates are elements of type 2 or 3, springs those of type 1 or 2. Each
            // group keeps its own test below; the combined lists only drive the toggling loops.
            var truss_t = data.elements.Where(e => e.type == 3).ToArray();

            // バネ要素の切り出し
            var spring_c = data.springelements.Where(e => e.type == 1).ToArray();
            var spring_t = data.springelements.Where(e => e.type == 2).ToArray();

            List<DATA.Element> truss = new List<Element>();
            truss.AddRange(truss_c); truss.AddRange(truss_t);

            List<DATA.SpringElement> spring = new List<SpringElement>();
            spring.AddRange(spring_t); spring.AddRange(spring_c);

            // Candidate counts are fixed before the loop; with none of either kind the method
            // returns at once and leaves ExclusionBools and ExclusionSpringBools unchanged.
            int tenso_ord_before = truss.Count;
            int spring_ord_before = spring.Count;

            if (tenso_ord_before == 0 && spring_ord_before == 0) { return; }


            bool is_converged = false;
            int n1 = 0;
            int re_s_count = 0;
            int resolve_count = 0;

            // Flags are indexed by element No (spring No for the spring arrays), so every No must
            // be below nElement or nSpring. The _prev arrays hold the flags of the previous pass.
            bool[] true_false_c = new bool[data.nElement];
            bool[] true_false_c_prev = new bool[data.nElement];

            bool[] true_false_c_spring = new bool[data.nSpring];
            bool[] true_false_c_spring_prev = new bool[data.nSpring];

            // Pass 0 checks the stresses present on entry; each later pass first re-solves with
            // the tks modified at the end of the pass before it.
            for (resolve_count = 0; resolve_count < maxIteration; resolve_count++)
            {
                //--------------------
                //# バネ要素の応力計算
                if (resolve_count != 0)
                {
                    // Displacement lists are cleared before SolverCPlus so results from the
                    // previous pass are not carried over.
                    data.displacement_global.Clear();
                    data.displacement_local.Clear();
                    SolverCPlus();
                    Stress();
                }


                // Type-2 trusses are flagged when Range[0] < 0 and type-3 when Range[1] > 0;
                // springs of type 1 when Range[1] > 0 and type 2 when Range[0] < 0.
                var tension_comp = truss_c.Where(e => e.Stress.N.Range[0] < 0).ToArray(); // もとがコンプレッションであり、今が引張ってるやつら
                var comp_tension = truss_t.Where(e => e.Stress.N.Range[1] > 0).ToArray(); // もともとがテンションだったやつら

                var spring_tension_comp = spring_c.Where(e => e.Stress.N.Range[1] > 0).ToArray();
                var spring_comp_tension = spring_t.Where(e => e.Stress.N.Range[0] < 0).ToArray();
                // Converged means no candidate of either kind is flagged; the break then leaves
                // re_s_count at 0, so no non-convergence remark is issued.
                is_converged = ((tension_comp.Length + comp_tension.Length + spring_comp_tension.Length + spring_tension_comp.Length) == 0);


                // もともと(ExclusionBools)ture(消した)ている && 追加して引っ張りとなったもの・反対にする分をもう一回やる
                // ExclusionBools.And([false,true]) 現在[2つ前の状態] false_trueは現在の状態
                if (is_converged) { re_s_count = 0; break; }
                // Flags are rebuilt from scratch each pass, not accumulated. Worked: an element
                // flagged in pass 1 but not in pass 2 is unflagged again and has its stiffness
                // added back.
                Array.Copy(true_false_c, true_false_c_prev, data.nElement);
                Array.Copy(true_false_c_spring, true_false_c_spring_prev, data.nSpring);
                true_false_c = new bool[data.nElement];
                true_false_c_spring = new bool[data.nSpring];

                // element
                for (int i = 0; i < tension_comp.Length; i++) { true_false_c[tension_comp[i].No] = true; } // 長さが0の時はスルーしてOK
                for (int i = 0; i < comp_tension.Length; i++) { true_false_c[comp_tension[i].No] = true; } // 同上

                // spring
                for (int i = 0; i < spring_tension_comp.Length; i++) { true_false_c_spring[spring_tension_comp[i].No] = true; }
                for (int i = 0; i < spring_comp_tension.Length; i++) { true_false_c_spring[spring_comp_tension[i].No] = true; }

                re_s_count = 0;
                // element
                for (int i = 0; i < tenso_ord_before; i++)
                {
                    int no = truss[i].No;
                    int I = data.elements[no].I;
                    int J = data.elements[no].J;
                    bool nowtrue = true_false_c[no];
                    bool beforetrue = true_false_c_prev[no];
                    if (nowtrue != beforetrue)
                    {
                        if (nowtrue && !beforetrue) { Subtract_tks(I, J, no); }
                        else { Add_tks(I, J, no); }
                        re_s_count++;
                    }
                }
                // spring
                for (int i = 0; i < spring_ord_before; i++)
                {
                    int no = spring[i].No;
                    int I = data.springelements[no].I;
                    int J = data.springelements[no].J;
                    bool nowtrue = true_false_c_spring[no];
                    bool beforetrue = true_false_c_spring_prev[no];
                    if (nowtrue != beforetrue)
                    {
                        // Springs use id no + nElement in Subtract_tks and Add_tks, so spring ids
                        // follow all element ids.
                        if (nowtrue && !beforetrue) { Subtract_tks(I, J, no + data.nElement); }
                        else { Add_tks(I, J, no + data.nElement); }
                        re_s_count++;
                    }
                }
                // A pass that flags the same set as the pass before toggles nothing and ends the
                // loop, even though not converged, and re_s_count of 0 suppresses the remark
                // below.
                if (re_s_count == 0) { break; }


            }
            // re_s_count stays above zero only when the last allowed pass still toggled members;
            // those last changes are applied to tks without a further solve.
            if (re_s_count > 0) { AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, EEL.EelRemarkMessage.ResultsDontConverge); }
            // resolve_count is the index of the pass that broke out, or maxIteration when the loop
            // ran out. Worked: converged on the entry check reports 0.
            AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, EEL.EelRemarkMessage.ReSolveCount + resolve_count.ToString());

            // The arrays are assigned by reference, so data.exclusionBools and ExclusionBools are
            // the same array.
            ExclusionBools = true_false_c;
            data.exclusionBools = ExclusionBools;
            ExclusionSpringBools = true_false_c_spring;
            //--------------------
            //# バネ要素の応力計算
            for (n1 = 0; n1 < data.nElement; n1++)
                if (true_false_c[n1]) data.elements[n1].Stress = new TrussStress(new double[2], data.elements[n1].CMQ);

            // Excluded trusses (loop above) get a TrussStress built from a zero two-value array
            // plus their CMQ; excluded springs get a SpringStress from twelve zeros. Members left
            // in the model keep the stresses of the last solve.
            for (n1 = 0; n1 < data.nSpring; n1++)
                if (true_false_c_spring[n1]) data.springelements[n1].Stress = new SpringStress(new double[12]);
        }

    }
} // end of namespace

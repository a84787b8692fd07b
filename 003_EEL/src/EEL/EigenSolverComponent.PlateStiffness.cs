/*
 * Builds stiffness matrices for a four-node quadrilateral element from its corner coordinates in
 * pos. Both parts use a 2×2 Gauss rule. Make_mkp builds an 8×8 in-plane matrix. It uses bilinear
 * strain terms plus four extra internal modes, shifts those modes so their area integral is zero,
 * and then removes them by static condensation. Make_mkb builds a 12×12 bending matrix. At each
 * Gauss point it calls Jacobi, partial4p, GetT1T2 and then bpartial4p, which together turn
 * natural-coordinate derivatives of twelve shape functions into physical second derivatives. All
 * matrices are nested lists of doubles, and no state is kept between calls.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using SectionProperty;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Point = Rhino.Geometry.Point3d;


namespace EEL
{
    public partial class EigenSolverComponent : GH_Component
    {
      
        
        /// <summary>
        /// Returns the 8×8 in-plane matrix for dofs ordered (u0,v0,u1,v1,…,u3,v3). It reads
        /// pos[0..3][0..1] as corner x,y and uses d as a 3×3 matrix for (εx, εy, γxy). The first
        /// pass over the Gauss points builds the correction dp. The second pass builds three
        /// matrices: B-B (kpMatrix), B-mode (ap) and mode-mode (jacobip). The modes are then
        /// condensed out as kpMatrix − ap·jacobip⁻¹·apᵀ. t multiplies every integrated term, so the
        /// result scales linearly with it.
        /// </summary>
        public List<List<double>> Make_mkp(List<List<double>> pos, List<List<double>> d, double t)
        {
            List<List<double>> kp = Create2DList(8, 8);
            // The points ±0.57735 are ±1/√3 to five places, each with weight 1. The loops
            // therefore multiply by detJ only.
            List<double> gp = new List<double> { -0.57735, 0.57735 };
            List<double> cp = new List<double> { 1, 1 };
            // This sums detJ over the four points. Because detJ is linear in ξ and η, the total is
            // the element area. For corners (0,0),(4,0),(4,2),(0,2), detJ is 2 at each point and
            // FectP = 8.
            double FectP = 0;
            // This accumulates, over the points, the mode derivative matrix times detJ. It starts
            // at zero because it is only added to.
            List<List<double>> dp_ = Create2DList(3, 4);
            for (int i = 0; i < gp.Count; i++)
            {
                for (int j = 0; j < gp.Count; j++)
                {
                    double XiP = gp[i];
                    double EtaP = gp[j];
                    List<List<double>> jacobiP = Create2DList(2, 2);
                    // Row 0 of the Jacobian holds (∂x/∂ξ, ∂y/∂ξ) and row 1 holds (∂x/∂η, ∂y/∂η).
                    // The corner order is (−1,−1), (1,−1), (1,1), (−1,1) in natural coordinates.
                    // For the 4×2 rectangle above, the matrix is diag(2,1).
                    jacobiP[0][0] = 0.25 * (-pos[0][0] + pos[1][0] + pos[2][0] - pos[3][0] + EtaP * (pos[0][0] - pos[1][0] + pos[2][0] - pos[3][0]));
                    jacobiP[0][1] = 0.25 * (-pos[0][1] + pos[1][1] + pos[2][1] - pos[3][1] + EtaP * (pos[0][1] - pos[1][1] + pos[2][1] - pos[3][1]));
                    jacobiP[1][0] = 0.25 * (-pos[0][0] - pos[1][0] + pos[2][0] + pos[3][0] + XiP * (pos[0][0] - pos[1][0] + pos[2][0] - pos[3][0]));
                    jacobiP[1][1] = 0.25 * (-pos[0][1] - pos[1][1] + pos[2][1] + pos[3][1] + XiP * (pos[0][1] - pos[1][1] + pos[2][1] - pos[3][1]));
                    // A zero determinant from collapsed or badly ordered corners makes the double
                    // divisions below give infinities or NaN rather than throw.
                    double FJacobiP = jacobiP[0][0] * jacobiP[1][1] - jacobiP[0][1] * jacobiP[1][0];
                    List<List<double>> jacobiP_ = Create2DList(2, 2);
                    jacobiP_[0][0] = jacobiP[1][1] / FJacobiP;
                    jacobiP_[0][1] = -jacobiP[0][1] / FJacobiP;
                    jacobiP_[1][0] = -jacobiP[1][0] / FJacobiP;
                    jacobiP_[1][1] = jacobiP[0][0] / FJacobiP;

                    List<List<double>> amp = Create2DList(3, 4);

                    // These are the x and y derivatives of the bubbles 1−ξ² and 1−η², whose
                    // natural derivatives are −2ξ and −2η. Columns 0–1 act on u and columns 2–3 on
                    // v. Row 2 pairs the y-derivatives of the u modes with the x-derivatives of
                    // the v modes, matching a shear strain.
                    amp[0][0] = -2 * XiP * jacobiP_[0][0];
                    amp[0][1] = -2 * EtaP * jacobiP_[0][1];
                    amp[1][2] = -2 * XiP * jacobiP_[1][0];
                    amp[1][3] = -2 * EtaP * jacobiP_[1][1];
                    amp[2][0] = -2 * XiP * jacobiP_[1][0];
                    amp[2][1] = -2 * EtaP * jacobiP_[1][1];
                    amp[2][2] = -2 * XiP * jacobiP_[0][0];
                    amp[2][3] = -2 * EtaP * jacobiP_[0][1];
                    FectP += FJacobiP;

                    for (int k = 0; k < 3; k++)
                    {
                        for (int l = 0; l < 4; l++)
                        {
                            dp_[k][l] += amp[k][l] * FJacobiP;
                        }
                    }
                }
            }
            List<List<double>> dp = Create2DList(3, 4);
            for (int k = 0; k < 3; k++)
            {
                for (int l = 0; l < 4; l++)
                {
                    // dp is minus the detJ-weighted average of the mode derivatives. Adding it to
                    // each point's matrix makes Σ(afrac·detJ) over the four points exactly zero.
                    // When the Jacobian is constant, as for any parallelogram, the ±ξ and ±η terms
                    // cancel and dp is all zero.
                    dp[k][l] = -dp_[k][l] / FectP;
                }
            }
            // The three matrices are accumulated across all four points and are used only after
            // the loops: ap is 8×4, jacobip is 4×4 and kpMatrix is 8×8.
            List<List<double>> ap = Create2DList(8, 4);
            List<List<double>> jacobip = Create2DList(4, 4);
            List<List<double>> kpMatrix = Create2DList(8, 8);
            List<List<double>> jacobikp = Create2DList(4, 4);
            for (int i = 0; i < gp.Count; i++)
            {
                for (int j = 0; j < gp.Count; j++)
                {
                    double XiP = gp[i];
                    double EtaP = gp[j];
                    List<List<double>> jacobiP = Create2DList(2, 2);
                    jacobiP[0][0] = 0.25 * (-pos[0][0] + pos[1][0] + pos[2][0] - pos[3][0] + EtaP * (pos[0][0] - pos[1][0] + pos[2][0] - pos[3][0]));
                    jacobiP[0][1] = 0.25 * (-pos[0][1] + pos[1][1] + pos[2][1] - pos[3][1] + EtaP * (pos[0][1] - pos[1][1] + pos[2][1] - pos[3][1]));
                    jacobiP[1][0] = 0.25 * (-pos[0][0] - pos[1][0] + pos[2][0] + pos[3][0] + XiP * (pos[0][0] - pos[1][0] + pos[2][0] - pos[3][0]));
                    jacobiP[1][1] = 0.25 * (-pos[0][1] - pos[1][1] + pos[2][1] + pos[3][1] + XiP * (pos[0][1] - pos[1][1] + pos[2][1] - pos[3][1]));
                    double detJ = jacobiP[0][0] * jacobiP[1][1] - jacobiP[0][1] * jacobiP[1][0];
                    List<List<double>> jacobiInv = Create2DList(2, 2);
                    jacobiInv[0][0] = jacobiP[1][1] / detJ;
                    jacobiInv[0][1] = -jacobiP[0][1] / detJ;
                    jacobiInv[1][0] = -jacobiP[1][0] / detJ;
                    jacobiInv[1][1] = jacobiP[0][0] / detJ;
                    // These are the bilinear shape-function derivatives in ξ and η, using the same
                    // corner order as the Jacobian rows.
                    double[] dNcookie = new double[4];
                    double[] dNcandy = new double[4];
                    dNcookie[0] = -0.25 * (1 - EtaP);
                    dNcandy[0] = -0.25 * (1 - XiP);
                    dNcookie[1] = 0.25 * (1 - EtaP);
                    dNcandy[1] = -0.25 * (1 + XiP);
                    dNcookie[2] = 0.25 * (1 + EtaP);
                    dNcandy[2] = 0.25 * (1 + XiP);
                    dNcookie[3] = -0.25 * (1 + EtaP);
                    dNcandy[3] = 0.25 * (1 - XiP);
                    List<List<double>> bfrac = Create2DList(3,8);
                    for (int k = 0; k < 4; k++)
                    {
                        // Row 0 of jacobiInv applied to (∂N/∂ξ, ∂N/∂η) gives ∂N/∂x, and row 1
                        // gives ∂N/∂y. Even columns are u dofs and odd columns are v dofs.
                        bfrac[0][k * 2] = jacobiInv[0][0] * dNcookie[k] + jacobiInv[0][1] * dNcandy[k];
                        bfrac[1][k * 2 + 1] = jacobiInv[1][0] * dNcookie[k] + jacobiInv[1][1] * dNcandy[k];
                        bfrac[2][k * 2] = jacobiInv[1][0] * dNcookie[k] + jacobiInv[1][1] * dNcandy[k];
                        bfrac[2][k * 2 + 1] = jacobiInv[0][0] * dNcookie[k] + jacobiInv[0][1] * dNcandy[k];
                    }
                    List<List<double>> afrac = Create2DList(3,4);
                    afrac[0][0] = -2 * XiP * jacobiInv[0][0];
                    afrac[0][1] = -2 * EtaP * jacobiInv[0][1];
                    afrac[1][2] = -2 * XiP * jacobiInv[1][0];
                    afrac[1][3] = -2 * EtaP * jacobiInv[1][1];
                    afrac[2][0] = -2 * XiP * jacobiInv[1][0];
                    afrac[2][1] = -2 * EtaP * jacobiInv[1][1];
                    afrac[2][2] = -2 * XiP * jacobiInv[0][0];
                    afrac[2][3] = -2 * EtaP * jacobiInv[0][1];
                    for (int k = 0; k < 3; k++)
                    {
                        for (int l = 0; l < 4; l++)
                        {
                            // This applies the constant correction from the first pass before the
                            // mode derivatives enter any product.
                            afrac[k][l] += dp[k][l];
                        }
                    }



                    List<List<double>> interimAp = Create2DList(8, 3);
                    for (int k = 0; k < 8; k++)
                    {
                        for (int l = 0; l < 3; l++)
                        {
                            for (int m = 0; m < 3; m++)
                            {
                                // This computes Bᵀ·d (8×3) as Σ over m of bfrac[m][k]·d[m][l], so
                                // bfrac is used transposed without building a transpose.
                                interimAp[k][l] += bfrac[m][k] * d[m][l];
                            }
                        }
                    }

                    List<List<double>> interimAp_ = Create2DList(8, 4);
                    for (int k = 0; k < 8; k++)
                    {
                        for (int l = 0; l < 4; l++)
                        {
                            for (int m = 0; m < 3; m++)
                            {
                                interimAp_[k][l] += interimAp[k][m] * afrac[m][l];
                            }
                            // This adds Bᵀ·d·afrac·detJ·t, the coupling between nodal dofs and
                            // internal modes.
                            ap[k][l] += interimAp_[k][l] * detJ * t;
                        }
                    }
                    interimAp = Create2DList(4, 3);
                    for (int k = 0; k < 4; k++)
                    {
                        for (int l = 0; l < 3; l++)
                        {
                            for (int m = 0; m < 3; m++)
                            {
                                interimAp[k][l] += afrac[m][k] * d[m][l];
                            }
                        }
                    }
                    List<List<double>> interimJp = Create2DList(4, 4);
                    for (int k = 0; k < 4; k++)
                    {
                        for (int l = 0; l < 4; l++)
                        {
                            for (int m = 0; m < 3; m++)
                            {
                                interimJp[k][l] += interimAp[k][m] * afrac[m][l];
                            }
                            // This adds afracᵀ·d·afrac·detJ·t, the stiffness of the internal modes
                            // alone. Despite its name, it is the 4×4 matrix that gets inverted
                            // below.
                            jacobip[k][l] += interimJp[k][l] * detJ * t;
                        }
                    }
                    interimAp = Create2DList(8, 3);
                    for (int k = 0; k < 8; k++)
                    {
                        for (int l = 0; l < 3; l++)
                        {
                            for (int m = 0; m < 3; m++)
                            {
                                interimAp[k][l] += bfrac[m][k] * d[m][l];
                            }
                        }
                    }
                    List<List<double>> interimKp = Create2DList(8, 8);
                    for (int k = 0; k < 8; k++)
                    {
                        for (int l = 0; l < 8; l++)
                        {
                            for (int m = 0; m < 3; m++)
                            {
                                interimKp[k][l] += interimAp[k][m] * bfrac[m][l];
                            }
                            // This adds Bᵀ·d·B·detJ·t, the plain bilinear in-plane stiffness
                            // before condensation.
                            kpMatrix[k][l] += interimKp[k][l] * detJ * t;
                        }
                    }
                }
            }

            List<List<double>> jacobip_ = Create2DList(4, 4);
            // This is the full 24-term determinant of the 4×4 jacobip, written as eight lines of
            // three products each.
            double FJacobip = jacobip[0][0] * jacobip[1][1] * jacobip[2][2] * jacobip[3][3] + jacobip[0][0] * jacobip[1][2] * jacobip[2][3] * jacobip[3][1] + jacobip[0][0] * jacobip[1][3] * jacobip[2][1] * jacobip[3][2] -
                              jacobip[0][0] * jacobip[1][3] * jacobip[2][2] * jacobip[3][1] - jacobip[0][0] * jacobip[1][2] * jacobip[2][1] * jacobip[3][3] - jacobip[0][0] * jacobip[1][1] * jacobip[2][3] * jacobip[3][2] -
                              jacobip[0][1] * jacobip[1][0] * jacobip[2][2] * jacobip[3][3] - jacobip[0][2] * jacobip[1][0] * jacobip[2][3] * jacobip[3][1] - jacobip[0][3] * jacobip[1][0] * jacobip[2][1] * jacobip[3][2] +
                              jacobip[0][3] * jacobip[1][0] * jacobip[2][2] * jacobip[3][1] + jacobip[0][2] * jacobip[1][0] * jacobip[2][1] * jacobip[3][3] + jacobip[0][1] * jacobip[1][0] * jacobip[2][3] * jacobip[3][2] +
                              jacobip[0][1] * jacobip[1][2] * jacobip[2][0] * jacobip[3][3] + jacobip[0][2] * jacobip[1][3] * jacobip[2][0] * jacobip[3][1] + jacobip[0][3] * jacobip[1][1] * jacobip[2][0] * jacobip[3][2] -
                              jacobip[0][3] * jacobip[1][2] * jacobip[2][0] * jacobip[3][1] - jacobip[0][2] * jacobip[1][1] * jacobip[2][0] * jacobip[3][3] - jacobip[0][1] * jacobip[1][3] * jacobip[2][0] * jacobip[3][2] -
                              jacobip[0][1] * jacobip[1][2] * jacobip[2][3] * jacobip[3][0] - jacobip[0][2] * jacobip[1][3] * jacobip[2][1] * jacobip[3][0] - jacobip[0][3] * jacobip[1][1] * jacobip[2][2] * jacobip[3][0] +
                              jacobip[0][3] * jacobip[1][2] * jacobip[2][1] * jacobip[3][0] + jacobip[0][2] * jacobip[1][1] * jacobip[2][3] * jacobip[3][0] + jacobip[0][1] * jacobip[1][3] * jacobip[2][2] * jacobip[3][0];
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    List<int> newRows = new List<int> { 0, 1, 2, 3 };
                    List<int> newColumns = new List<int> { 0, 1, 2, 3 };
                    // Removing row j and column i gives the minor of entry (j,i). Storing its
                    // signed value at [i][j] transposes the cofactors, so dividing by the
                    // determinant yields the inverse. Each minor is evaluated with the six-term
                    // 3×3 rule.
                    newRows.RemoveAt(j);
                    newColumns.RemoveAt(i);
                    // The sign is (−1)^(i+j). For example, i=0, j=1 gives −1.
                    double cofactorSign = (i + j) % 2 == 0 ? 1 : -1;

                    jacobip_[i][j] = cofactorSign * (jacobip[newRows[0]][newColumns[0]] * jacobip[newRows[1]][newColumns[1]] * jacobip[newRows[2]][newColumns[2]] +
                                      jacobip[newRows[0]][newColumns[1]] * jacobip[newRows[1]][newColumns[2]] * jacobip[newRows[2]][newColumns[0]] +
                                      jacobip[newRows[0]][newColumns[2]] * jacobip[newRows[1]][newColumns[0]] * jacobip[newRows[2]][newColumns[1]] -
                                      jacobip[newRows[0]][newColumns[2]] * jacobip[newRows[1]][newColumns[1]] * jacobip[newRows[2]][newColumns[0]] -
                                      jacobip[newRows[0]][newColumns[1]] * jacobip[newRows[1]][newColumns[0]] * jacobip[newRows[2]][newColumns[2]] -
                                      jacobip[newRows[0]][newColumns[0]] * jacobip[newRows[1]][newColumns[2]] * jacobip[newRows[2]][newColumns[1]]) / FJacobip;
                }
            }

            List<List<double>> interimk = Create2DList(8, 4);
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    for (int k = 0; k < 4; k++)
                    {
                        // This computes ap·jacobip⁻¹ (8×4).
                        interimk[i][j] += ap[i][k] * jacobip_[k][j];
                    }
                }
            }

            List<List<double>> interimkCalc = Create2DList(8, 8);
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    for (int k = 0; k < 4; k++)
                    {
                        // This multiplies by apᵀ, reading ap[j][k] in place of a transposed copy,
                        // which gives ap·jacobip⁻¹·apᵀ (8×8).
                        interimkCalc[i][j] += interimk[i][k] * ap[j][k];
                    }
                }
            }

            List<List<double>> mkp = Create2DList(8, 8);
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    // Subtracting the coupling term eliminates the four internal modes. That step
                    // assumes zero internal force on them, so only the eight corner dofs remain.
                    // If d is symmetric, mkp is symmetric too.
                    mkp[i][j] = kpMatrix[i][j] - interimkCalc[i][j];
                }
            }

            return mkp;
        }

        /// <summary>
        /// Returns the 12×12 bending matrix with three dofs per corner in the order (3n, 3n+1,
        /// 3n+2). Unlike Make_mkp, t is the first argument here. The factor t³/12 is the usual
        /// plate bending rigidity factor for thickness t.
        /// </summary>
        public List<List<double>> Make_mkb(double t, List<List<double>> pos, List<List<double>> d)
        {
            // Initialize matrix kb with zeros
            List<List<double>> kb = Create2DList(12, 12);

            // Gaussian points and weights
            List<double> gpGauss = new List<double> { -0.57735, 0.57735 }; // Gaussian points
            List<double> cGauss = new List<double> { 1, 1 }; // Gaussian weights
            
            // Loop over Gaussian points (Xi, Eta)
            for (int i = 0; i < gpGauss.Count; i++)
            {
                for (int j = 0; j < gpGauss.Count; j++)
                {
                    double XiGausBend = gpGauss[i];
                    double EtaGausBend = gpGauss[j];


                    // The order of these calls matters. Jacobi supplies jacoGaus and its inverse.
                    // partial4p uses the inverse, and its bilinear ξ and η derivatives feed
                    // GetT1T2. bpartial4p then takes jacoGaus and GetT1T2's two matrices.
                    var (jacoGaus, jacoGausInv, detjacoGaussian) = Jacobi(pos, XiGausBend, EtaGausBend);
                    var (dxiGaussian, detaGaussian, jacobi4tGaussian, jacobi5tGaussian) = partial4p(jacoGausInv, XiGausBend, EtaGausBend);
                    var (t1Gaussian, t2Gaussian) = GetT1T2(pos, dxiGaussian, detaGaussian, jacoGausInv);
                    var (tdxiGasuusian, tdetaGasuusian, tduetaGausuadGasuusian) = bpartial4p(jacoGaus, XiGausBend, EtaGausBend, t1Gaussian, t2Gaussian);

                    // Initialize matrices to store gradient products
                    List<List<double>> nwxxx = Create2DList(12, 12);
                    List<List<double>> nwyyy = Create2DList(12, 12);
                    List<List<double>> nwxyy = Create2DList(12, 12);
                    List<List<double>> nwyxy = Create2DList(12, 12);
                    List<List<double>> nwxyx = Create2DList(12, 12);
                
                    // Compute gradient products
                    for (int m = 0; m < 12; m++)
                    {
                        for (int n = 0; n < 12; n++)
                        {
                            // Each matrix is an outer product of two 12-entry curvature rows, so
                            // every term is a rank-one matrix at this point.
                            nwxxx[m][n] = tdxiGasuusian[m] * tdxiGasuusian[n]; // Gradient product in x-x direction
                            nwyyy[m][n] = tdetaGasuusian[m] * tdetaGasuusian[n]; // Gradient product in y-y direction
                            nwxyy[m][n] = tdxiGasuusian[m] * tdetaGasuusian[n]; // Gradient product in x-y direction
                            nwyxy[m][n] = tdetaGasuusian[m] * tdxiGasuusian[n]; // Gradient product in y-x direction
                            nwxyx[m][n] = tduetaGausuadGasuusian[m] * tduetaGausuadGasuusian[n]; // Gradient product of the twist term
                        }
                    }
                    
                    // Update kb matrix with element-wise bending stiffness
                    for (int m = 0; m < 12; m++)
                    {
                        for (int n = 0; n < 12; n++)
                        {
                            // The sum is the curvature form κᵀ·d·κ with κ = (wxx, wyy, 2wxy). The
                            // twist enters twice in κ, which is why d[2][2] is multiplied by 4.
                            // Both weights are 1, so each point adds detJ·t³/12 times this sum.
                            kb[m][n] += (t * t * t / 12) * detjacoGaussian * cGauss[i] * cGauss[j] * (d[0][0] * nwxxx[m][n] + d[0][1] * nwxyy[m][n] + d[1][0] * nwyxy[m][n] + d[1][1] * nwyyy[m][n] + 4 * d[2][2] * nwxyx[m][n]);
                        }
                    }

                }
            }

            // Return the computed kb matrix
            return kb;
        }

        /// <summary>
        /// Uses the same corner order and row layout as the inline Jacobian in Make_mkp. For
        /// corners (0,0),(2,0),(2,2),(0,2), it returns the identity, its own inverse, and
        /// determinant 1.
        /// </summary>
        public (List<List<double>> jacoGaus, List<List<double>> jacoGausInv, double detjacoGaussian) Jacobi(List<List<double>> pos, double xi, double eta)
        {
            // Computes the Jacobian matrix (jacoGaus), its inverse (jacoGausInv), 
            // and the determinant (detjacoGaussian) at the given local coordinates (xi, eta).

            List<List<double>> jacoGaus = Create2DList(2, 2);
   
            
            // Define Jacobian matrix based on shape function derivatives
            jacoGaus[0][0] = 0.25 * (-pos[0][0] + pos[1][0] + pos[2][0] - pos[3][0] + eta * (pos[0][0] - pos[1][0] + pos[2][0] - pos[3][0]));
            jacoGaus[0][1] = 0.25 * (-pos[0][1] + pos[1][1] + pos[2][1] - pos[3][1] + eta * (pos[0][1] - pos[1][1] + pos[2][1] - pos[3][1]));
            jacoGaus[1][0] = 0.25 * (-pos[0][0] - pos[1][0] + pos[2][0] + pos[3][0] + xi * (pos[0][0] - pos[1][0] + pos[2][0] - pos[3][0]));
            jacoGaus[1][1] = 0.25 * (-pos[0][1] - pos[1][1] + pos[2][1] + pos[3][1] + xi * (pos[0][1] - pos[1][1] + pos[2][1] - pos[3][1]));
            
            // Compute the determinant of the Jacobian matrix
            var detjacoGaussian = jacoGaus[0][0] * jacoGaus[1][1] - jacoGaus[0][1] * jacoGaus[1][0];
            
            // Compute the inverse of the Jacobian matrix
            var jacoGausInv = Create2DList(2, 2);
            // This is the explicit 2×2 inverse, adj(J)/detJ. It has no guard, so a zero
            // determinant yields infinities or NaN.
            jacoGausInv[0][0] = jacoGaus[1][1] / detjacoGaussian;
            jacoGausInv[0][1] = -jacoGaus[0][1] / detjacoGaussian;
            jacoGausInv[1][0] = -jacoGaus[1][0] / detjacoGaussian;
            jacoGausInv[1][1] = jacoGaus[0][0] / detjacoGaussian;

            // Return the Jacobian matrix, its inverse, and the determinant
            return (jacoGaus, jacoGausInv, detjacoGaussian);
        }


        /// <summary>
        /// Returns the bilinear derivatives ∂N/∂ξ and ∂N/∂η at (xi, eta). It also returns ∂N/∂x and
        /// ∂N/∂y, formed from rows 0 and 1 of jacobiT, which Make_mkb passes as the inverse
        /// Jacobian.
        /// </summary>
        public (List<double> dxiGaussian, List<double> detaGaussian, List<double> jacobi4tGaussian, List<double> jacobi5tGaussian) partial4p(List<List<double>> jacobiT, double xi, double eta)
        {
            // Initialize arrays to store shape function derivatives
            List<double> dxiGaussian = Create1DList(4);
            List<double> detaGaussian = Create1DList(4);
            

            // For example, at xi = eta = 0.57735 the ξ-derivatives are about (−0.1057, 0.1057,
            // 0.3943, −0.3943), and they sum to zero.
            dxiGaussian[0] = -0.25 * (1 - eta);
            dxiGaussian[1] = 0.25 * (1 - eta);
            dxiGaussian[2] = 0.25 * (1 + eta);
            dxiGaussian[3] = -0.25 * (1 + eta);

            detaGaussian[0] = -0.25 * (1 - xi);
            detaGaussian[1] = -0.25 * (1 + xi);
            detaGaussian[2] = 0.25 * (1 + xi);
            detaGaussian[3] = 0.25 * (1 - xi);

            // Each entry is the 2×2 row product jacobiT·(∂N/∂ξ, ∂N/∂η). With the inverse Jacobian,
            // this list holds ∂N/∂x and the next holds ∂N/∂y.
            var jacobi4tGaussian = Enumerable.Range(0, 4).Select(i => jacobiT[0][0] * dxiGaussian[i] + jacobiT[0][1] * detaGaussian[i]).ToList();
            var jacobi5tGaussian = Enumerable.Range(0, 4).Select(i => jacobiT[1][0] * dxiGaussian[i] + jacobiT[1][1] * detaGaussian[i]).ToList();

            return (dxiGaussian, detaGaussian, jacobi4tGaussian, jacobi5tGaussian);
        }

        /// <summary>
        /// Returns three 12-entry rows for the 12 bending dofs. Make_mkb uses them as ∂²w/∂x²,
        /// ∂²w/∂y² and ∂²w/∂x∂y. The jacobi argument is the Jacobian itself, not its inverse. T1
        /// multiplies the first-derivative terms and T2 multiplies the second-derivative terms.
        /// </summary>
        public (List<double> tdxiGasuusian, List<double> tdetaGasuusian, List<double> tduetaGausuadGasuusian) bpartial4p(List<List<double>> jacobi, double xi, double eta, List<List<double>> T1, List<List<double>> T2)
        {
            var values = new List<int> { 0, 1, 2, 3, 4, 5, 6, 7, 8 };
           
            // Initialize arrays to store derivatives
            List<double> dxiGaussian1 = Create1DList(12);
            List<double> detaGaussian1 = Create1DList(12);
            List<double> dxyGaussian = Create1DList(12);
            List<double> dyzGaussian = Create1DList(12);
            List<double> dxxGaussian = Create1DList(12);

            // Calculate derivatives for each shape function
            dxiGaussian1[0] = 0.125 * (1 - eta) * (-3 + (eta + 3 * xi * xi + eta * eta));
            dxiGaussian1[1] = -0.125 * (1 - eta) * (1 - eta) * (1 + eta);
            dxiGaussian1[2] = -0.125 * (-1 - 2 * xi + 3 * xi * xi) * (1 - eta);
            dxiGaussian1[3] = -0.125 * (1 - eta) * (-3 + (eta + 3 * xi * xi + eta * eta));
            dxiGaussian1[4] = 0.125 * (1 - eta) * (1 - eta) * (1 + eta);
            dxiGaussian1[5] = -0.125 * (-1 + 2 * xi + 3 * xi * xi) * (1 - eta);
            dxiGaussian1[6] = -0.125 * (1 + eta) * (-3 - eta + 3 * xi * xi + eta * eta);
            dxiGaussian1[7] = -0.125 * (1 + eta) * (1 + eta) * (1 - eta);
            dxiGaussian1[8] = -0.125 * (-1 + 2 * xi + 3 * xi * xi) * (1 + eta);
            dxiGaussian1[9] = 0.125 * (1 + eta) * (-3 - eta + 3 * xi * xi + eta * eta);
            dxiGaussian1[10] = 0.125 * (1 + eta) * (1 + eta) * (1 - eta);
            dxiGaussian1[11] = -0.125 * (-1 - 2 * xi + 3 * xi * xi) * (1 + eta);

            detaGaussian1[0] = 0.125 * (1 - xi) * (-3 + ((xi + xi * xi + 3 * eta * eta)));
            detaGaussian1[1] = 0.125 * (1 - xi) * (-1 - 2 * eta + 3 * eta * eta);
            detaGaussian1[2] = 0.125 * (1 - xi) * (1 - xi) * (1 + xi);
            detaGaussian1[3] = 0.125 * (1 + xi) * (-3 - xi + ((xi * xi + 3 * eta * eta)));
            detaGaussian1[4] = 0.125 * (1 + xi) * (-1 - 2 * eta + 3 * eta * eta);
            detaGaussian1[5] = -0.125 * (1 + xi) * (1 + xi) * (1 - xi);
            detaGaussian1[6] = -0.125 * (1 + xi) * (-3 - xi + ((xi * xi + 3 * eta * eta)));
            detaGaussian1[7] = 0.125 * (1 + xi) * (-1 + 2 * eta + 3 * eta * eta);
            detaGaussian1[8] = 0.125 * (1 + xi) * (1 + xi) * (1 - xi);
            detaGaussian1[9] = -0.125 * (1 - xi) * (-3 + ((xi + xi * xi + 3 * eta * eta)));
            detaGaussian1[10] = 0.125 * (1 - xi) * (-1 + 2 * eta + 3 * eta * eta);
            detaGaussian1[11] = -0.125 * (1 - xi) * (1 - xi) * (1 + xi);

            // This list holds second derivatives in ξ. Check at index 0: differentiating
            // dxiGaussian1[0] = 0.125(1−η)(−3+η+3ξ²+η²) in ξ gives 0.75ξ(1−η). The next list holds
            // the second derivatives in η.
            dxyGaussian[0] = 0.75 * xi * (1 - eta);
            dxyGaussian[1] = 0;
            dxyGaussian[2] = -0.25 * (-1 + 3 * xi) * (1 - eta);
            dxyGaussian[3] = -0.75 * xi * (1 - eta);
            dxyGaussian[4] = 0;
            dxyGaussian[5] = -0.25 * (1 + 3 * xi) * (1 - eta);
            dxyGaussian[6] = -0.75 * xi * (1 + eta);
            dxyGaussian[7] = 0;
            dxyGaussian[8] = -0.25 * (1 + 3 * xi) * (1 + eta);
            dxyGaussian[9] = 0.75 * xi * (1 + eta);
            dxyGaussian[10] = 0;
            dxyGaussian[11] = -0.25 * (-1 + 3 * xi) * (1 + eta);

            dyzGaussian[0] = 0.75 * (1 - xi) * eta;
            dyzGaussian[1] = 0.25 * (1 - xi) * (-1 + 3 * eta);
            dyzGaussian[2] = 0;
            dyzGaussian[3] = 0.75 * (1 + xi) * eta;
            dyzGaussian[4] = 0.25 * (1 + xi) * (-1 + 3 * eta);
            dyzGaussian[5] = 0;
            dyzGaussian[6] = -0.75 * (1 + xi) * eta;
            dyzGaussian[7] = 0.25 * (1 + xi) * (1 + 3 * eta);
            dyzGaussian[8] = 0;
            dyzGaussian[9] = -0.75 * (1 - xi) * eta;
            dyzGaussian[10] = 0.25 * (1 - xi) * (1 + 3 * eta);
            dyzGaussian[11] = 0;

            // This list holds the mixed ξη derivatives. Check at index 0: differentiating
            // dxiGaussian1[0] in η gives 0.125(4−3ξ²−3η²).
            dxxGaussian[0] = 0.125 * (4 - 3 * xi * xi - 3 * eta * eta);
            dxxGaussian[1] = 0.125 * (1 + 2 * eta - 3 * eta * eta);
            dxxGaussian[2] = 0.125 * (-1 - 2 * xi + 3 * xi * xi);
            dxxGaussian[3] = 0.125 * (-4 + 3 * xi * xi + 3 * eta * eta);
            dxxGaussian[4] = 0.125 * (-1 - 2 * eta + 3 * eta * eta);
            dxxGaussian[5] = 0.125 * (-1 + 2 * xi + 3 * xi * xi);
            dxxGaussian[6] = 0.125 * (4 - 3 * xi * xi - 3 * eta * eta);
            dxxGaussian[7] = 0.125 * (-1 + 2 * eta + 3 * eta * eta);
            dxxGaussian[8] = 0.125 * (1 - 2 * xi - 3 * xi * xi);
            dxxGaussian[9] = 0.125 * (-4 + 3 * xi * xi + 3 * eta * eta);
            dxxGaussian[10] = 0.125 * (1 - 2 * eta - 3 * eta * eta);
            dxxGaussian[11] = 0.125 * (1 + 2 * xi - 3 * xi * xi);

            // Calculate gradients for shape functions
            List<double> gdxiGaussian =Create1DList(12);
            List<double> gdetaGaussian = Create1DList(12);
            List<double> gdxyGaussian = Create1DList(12);
            List<double> gdyzGaussian = Create1DList(12);
            List<double> gdxxGaussian = Create1DList(12);

            // Entry 3n passes through unchanged. The rotation pair (3n+1, 3n+2) is multiplied by
            // [[J11, −J01], [−J10, J00]], the adjugate of the Jacobian, which equals detJ times
            // its inverse. With the identity Jacobian of a 2×2 square, all values pass through
            // unchanged.
            for (int nodePoint = 0; nodePoint < 4; nodePoint++)
            {
                int phyNodeStart = nodePoint * 3;
                int phyNodeStart1 = nodePoint * 3 + 1;
                int phyNodeStart2 = nodePoint * 3 + 2;
                
                gdxiGaussian[phyNodeStart] = dxiGaussian1[phyNodeStart];
                gdxiGaussian[phyNodeStart1] = jacobi[1][1] * dxiGaussian1[phyNodeStart1] - jacobi[0][1] * dxiGaussian1[phyNodeStart2];
                gdxiGaussian[phyNodeStart2] = -jacobi[1][0] * dxiGaussian1[phyNodeStart1] + jacobi[0][0] * dxiGaussian1[phyNodeStart2];

                gdetaGaussian[phyNodeStart] = detaGaussian1[phyNodeStart];
                gdetaGaussian[phyNodeStart1] = jacobi[1][1] * detaGaussian1[phyNodeStart1] - jacobi[0][1] * detaGaussian1[phyNodeStart2];
                gdetaGaussian[phyNodeStart2] = -jacobi[1][0] * detaGaussian1[phyNodeStart1] + jacobi[0][0] * detaGaussian1[phyNodeStart2];

                gdxyGaussian[phyNodeStart] = dxyGaussian[phyNodeStart];
                gdxyGaussian[phyNodeStart1] = jacobi[1][1] * dxyGaussian[phyNodeStart1] - jacobi[0][1] * dxyGaussian[phyNodeStart2];
                gdxyGaussian[phyNodeStart2] = -jacobi[1][0] * dxyGaussian[phyNodeStart1] + jacobi[0][0] * dxyGaussian[phyNodeStart2];

                gdyzGaussian[phyNodeStart] = dyzGaussian[phyNodeStart];
                gdyzGaussian[phyNodeStart1] = jacobi[1][1] * dyzGaussian[phyNodeStart1] - jacobi[0][1] * dyzGaussian[phyNodeStart2];
                gdyzGaussian[phyNodeStart2] = -jacobi[1][0] * dyzGaussian[phyNodeStart1] + jacobi[0][0] * dyzGaussian[phyNodeStart2];

                gdxxGaussian[phyNodeStart] = dxxGaussian[phyNodeStart];
                gdxxGaussian[phyNodeStart1] = jacobi[1][1] * dxxGaussian[phyNodeStart1] - jacobi[0][1] * dxxGaussian[phyNodeStart2];
                gdxxGaussian[phyNodeStart2] = -jacobi[1][0] * dxxGaussian[phyNodeStart1] + jacobi[0][0] * dxxGaussian[phyNodeStart2];
            }

            // Final transformation to calculate final partial derivatives
            List<double> tdxiGasuusian = Create1DList(12);
            List<double> tdetaGasuusian = Create1DList(12);
            List<double> tduetaGausuadGasuusian = Create1DList(12);

            // Each output row is a T1 row dotted with (ξ, η) first derivatives plus a T2 row
            // dotted with (ξξ, ηη, ξη) second derivatives. Row 0 gives the x-x term, row 1 the y-y
            // term and row 2 the x-y term used in Make_mkb.
            for (int count = 0; count < 12; count++)
            {
                tdxiGasuusian[count] = T1[0][0] * gdxiGaussian[count] + T1[0][1] * gdetaGaussian[count] + T2[0][0] * gdxyGaussian[count] + T2[0][1] * gdyzGaussian[count] + T2[0][2] * gdxxGaussian[count];
                tdetaGasuusian[count] = T1[1][0] * gdxiGaussian[count] + T1[1][1] * gdetaGaussian[count] + T2[1][0] * gdxyGaussian[count] + T2[1][1] * gdyzGaussian[count] + T2[1][2] * gdxxGaussian[count];
                tduetaGausuadGasuusian[count] = T1[2][0] * gdxiGaussian[count] + T1[2][1] * gdetaGaussian[count] + T2[2][0] * gdxyGaussian[count] + T2[2][1] * gdyzGaussian[count] + T2[2][2] * gdxxGaussian[count];
            }
            return (tdxiGasuusian, tdetaGasuusian, tduetaGausuadGasuusian);
        }
        /// <summary>
        /// Builds T2_, which maps physical second derivatives (xx, yy, xy) to natural ones (ξξ, ηη,
        /// ξη) through the first derivatives of x and y. The method returns T4_ as T1 and the
        /// inverse of T2_ as T2, so bpartial4p can map natural second derivatives back to physical
        /// ones. dxi and deta must be the bilinear derivatives from partial4p.
        /// </summary>
        public (List<List<double>> T1, List<List<double>> T2) GetT1T2(List<List<double>> pos, List<double> dxi, List<double> deta, List<List<double>> jacobiT)
        {
            // Initialize variables to store derivatives
            double dxddx = 0;
            double dyddx = 0;
            double dxdde = 0;
            double dydde = 0;

            // Calculate derivatives dxddx, dyddx, dxdde, dydde
            for (int i = 0; i < 4; i++)
            {
                // These sums are x,ξ, y,ξ, x,η and y,η, the same four values as the Jacobian
                // entries from Jacobi at the same point.
                dxddx += dxi[i] * pos[i][0];
                dyddx += dxi[i] * pos[i][1];
                dxdde += deta[i] * pos[i][0];
                dydde += deta[i] * pos[i][1];
            }

            // Initialize matrix T2_
            List<List<double>> T2_ = Create2DList(3,3);

            // Fill T2_ matrix with calculated derivatives
            T2_[0][0] = dxddx * dxddx;
            T2_[0][1] = dyddx * dyddx;
            T2_[0][2] = 2 * dxddx * dyddx;

            T2_[1][0] = dxdde * dxdde;
            T2_[1][1] = dydde * dydde;
            T2_[1][2] = 2 * dxdde * dydde;

            T2_[2][0] = dxddx * dxdde;
            T2_[2][1] = dyddx * dydde;
            T2_[2][2] = dxddx * dydde + dxdde * dyddx;

            // Calculate determinant of T2_
            double detT2 = T2_[0][0] * T2_[1][1] * T2_[2][2] + T2_[0][1] * T2_[1][2] * T2_[2][0] + T2_[0][2] * T2_[1][0] * T2_[2][1] - T2_[0][2] * T2_[1][1] * T2_[2][0] - T2_[0][1] * T2_[1][0] * T2_[2][2] - T2_[0][0] * T2_[1][2] * T2_[2][1];

            // Calculate T2_Inv matrix
            List<List<double>> T2_Inv = Create2DList(3,3);
            // Each entry is a signed cofactor taken from the transposed position and divided by
            // the determinant, which forms the explicit 3×3 inverse.
            T2_Inv[0][0] = (T2_[1][1] * T2_[2][2] - T2_[1][2] * T2_[2][1]) / detT2;
            T2_Inv[0][1] = -(T2_[0][1] * T2_[2][2] - T2_[0][2] * T2_[2][1]) / detT2;
            T2_Inv[0][2] = (T2_[0][1] * T2_[1][2] - T2_[0][2] * T2_[1][1]) / detT2;

            T2_Inv[1][0] = -(T2_[1][0] * T2_[2][2] - T2_[1][2] * T2_[2][0]) / detT2;
            T2_Inv[1][1] = (T2_[0][0] * T2_[2][2] - T2_[0][2] * T2_[2][0]) / detT2;
            T2_Inv[1][2] = -(T2_[0][0] * T2_[1][2] - T2_[0][2] * T2_[1][0]) / detT2;

            T2_Inv[2][0] = (T2_[1][0] * T2_[2][1] - T2_[1][1] * T2_[2][0]) / detT2;
            T2_Inv[2][1] = -(T2_[0][0] * T2_[2][1] - T2_[0][1] * T2_[2][0]) / detT2;
            T2_Inv[2][2] = (T2_[0][0] * T2_[1][1] - T2_[0][1] * T2_[1][0]) / detT2;

            // Initialize matrices T3_ and T4_
            List<List<double>> T3_ = Create2DList(3,2);
            List<List<double>> T4_ = Create2DList(3, 2);

            // Assuming values for T3_[2][0] and T3_[2][1]
            T3_[2][0] = 0 * (pos[0][0] - pos[1][0] + pos[2][0] - pos[3][0]);
            T3_[2][1] = 0 * (pos[0][1] - pos[1][1] + pos[2][1] - pos[3][1]);

            // Calculate T4_ matrix
            T4_[0][0] = T2_Inv[0][2] * (T3_[2][0] * jacobiT[0][0] + T3_[2][1] * jacobiT[1][0]);
            T4_[0][1] = T2_Inv[0][2] * (T3_[2][0] * jacobiT[0][1] + T3_[2][1] * jacobiT[1][1]);

            T4_[1][0] = T2_Inv[1][2] * (T3_[2][0] * jacobiT[0][0] + T3_[2][1] * jacobiT[1][0]);
            T4_[1][1] = T2_Inv[1][2] * (T3_[2][0] * jacobiT[0][1] + T3_[2][1] * jacobiT[1][1]);

            T4_[2][0] = T2_Inv[2][2] * (T3_[2][0] * jacobiT[0][0] + T3_[2][1] * jacobiT[1][0]);
            T4_[2][1] = T2_Inv[2][2] * (T3_[2][0] * jacobiT[0][1] + T3_[2][1] * jacobiT[1][1]);

            // Final result T4_
            return (T4_, T2_Inv);  // Return T4 and T2_Inv as a tuple
        }
    }
    }

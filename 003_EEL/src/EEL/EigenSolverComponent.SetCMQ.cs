/*
 * Computes end moments, end shears and span moments for beam elements under distributed loads, and
 * appends one FEM_CMQ record per result set to CMQload. Gravity loads from data.Gload become
 * self-weight on every element, taken from its section area and material density. Uniform loads
 * from data.Uload act only on the element they name. For each load and matching load case, the
 * member is classed as vertical or sloped from its node coordinates, and its end flags pick a
 * closed-form case. Local end vectors are converted with the element's Tcompo matrix, and elements
 * with a nonzero RotateAxis split their results into two records.
 */
using System;
using Rhino.Geometry;

namespace EEL
{
    public partial class EigenSolverComponent : Grasshopper.Kernel.GH_Component
    {
        /// <summary>
        /// Post fixed end moment
        /// </summary>
        public void SetCMQ2()
        {
            // The indices i and j are shared by both regions below. i walks the load list (Gload
            // first, then Uload) and j walks LoadCaseList, so LoadCaseParamterList[j] is always
            // read at the same position as the load case that matched. Element indices use their
            // own locals, ei in the gravity region and eI in the uniform region.
            int i, j;
            double aIy, bIy, aIz, bIz;
            // This is the threshold for calling a member vertical: both plan differences of its
            // node coordinates must be below 0.001. It is applied to the raw coordinate
            // differences before any scaling by dimension. So a member whose ends are 0.0005 apart
            // in X and in Y still counts as vertical and takes the branches that ignore plan
            // direction.
            double tol = 0.001;

            double CiY = 0.0; double M0Y = 0.0; double QiY = 0.0; double CjY = 0.0; double QjY = 0.0;
            double CiZ = 0.0; double M0Z = 0.0; double QiZ = 0.0; double CjZ = 0.0; double QjZ = 0.0;
            // Mx fills entry 0 of the local end force vectors and the sixth argument of each
            // record. Mxj is only ever assigned 0.0 in this method, so every record that passes it
            // gets zero in that position.
            double Mx = 0.0; double Mxj = 0.0;
            // Pw is the working intensity that every formula reads. Py, Pz and Pxz hold the three
            // gravity components for the current element, and bL is the scaled length the formulas
            // work with. Pw may be negated more than once inside one block, so its sign at any
            // formula depends on the flips that ran before it in that block.
            double Pw, Py, Pz, Pxz, bL;
            // Mab and Mba are the end moments of a fully fixed beam, used as the starting point
            // for the spring-restrained branches. Qab and Qba are the matching simply supported
            // shears of Pw·bL/2, before the correction for unequal end moments is added.
            double Mab = 0.0; double Mba = 0.0; double Qab = 0.0; double Qba = 0.0;
            // bT0 and bT1 measure the end springs' flexibility relative to the member as
            // 2·EI/(k·bL), with 0 standing for a rigid end. phai and phaj are 2·bT + 1 and form
            // the diagonal of the two-equation solve for the end moments.
            double bT0, bT1, phai, phaj;
            // Lxy is the scaled plan length of the member, Cx and Cy its plan direction cosines,
            // and Ch and Cv the horizontal and vertical fractions of bL used by the Pxz and dir 5
            // branches. Each is written only in the branches that need it, and otherwise keeps its
            // last value from an earlier element or load.
            double Lxy = 0.0; double Cx = 0.0; double Cy = 0.0; double Ch = 0.0; double Cv = 0.0;

            //Local load vectors and their global counterparts
            MATRIX.Matrix CMQ_FFyi = new MATRIX.Matrix(3, 1);
            // These ten 3x1 vectors are allocated once and refilled for each element. Each block
            // writes all three entries before it multiplies, so a value from the previous element
            // does not reach a product. Which entry takes the shear differs by set: Y-set shears
            // go in entry 2 with their moments in entry 1, and Z-set shears go in entry 1 with
            // their moments in entry 2.
            MATRIX.Matrix CMQ_FMzi = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix CMQ_FFzi = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix CMQ_FMyi = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix CMQ_FFyj = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix CMQ_FMzj = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix CMQ_FFzj = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix CMQ_FMyj = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix CMQ_FMxi = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix CMQ_FMxj = new MATRIX.Matrix(3, 1);

            MATRIX.Matrix Aix = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix Vix = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix Tix = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix Ajx = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix Vjx = new MATRIX.Matrix(3, 1);
            MATRIX.Matrix Tjx = new MATRIX.Matrix(3, 1);

            // The element count is read once. The gravity loop applies each matching load to all
            // elements from 0 to eScount - 1, and element ei is reported as ei + 1 in every record
            // it produces.
            int eScount = data.elements.Count;

            #region Element Loads //===============================================================================================================

            // Gravity loads: each entry of data.Gload is checked against every load case in
            // LoadCaseList.
            for (i = 0; i < data.Gload.Count; i++)
            {
                // A load whose LoadCase appears twice in LoadCaseList is applied twice, once for
                // each matching j and each time with that position's factor. A load with no
                // matching case adds nothing.
                for (j = 0; j < LoadCaseList.Count; j++)
                {
                    // The comparison is on LoadCase values as stored, with no normalisation. Only
                    // exactly equal entries select a factor.
                    if (data.Gload[i].LoadCase == LoadCaseList[j])
                    {
                        // A gravity load acts on all elements, not on a chosen one. For each
                        // element, the section and material it references give the self-weight
                        // intensity. So an element with zero area or zero density yields Py, Pz
                        // and Pxz of zero and adds no records.
                        for (int ei = 0; ei < eScount; ei++)
                        {
                            // These are the end-release flags for this element. Each branch chain
                            // below reads 0 as pinned, 1 as rigid, and any other value as a
                            // spring-restrained end whose stiffness comes from kyi, kyj, kzi or
                            // kzj. The Y flags drive the Y set and the Z flags drive the Z set.
                            aIy = data.elements[ei].JointYI;
                            bIy = data.elements[ei].JointYJ;
                            aIz = data.elements[ei].JointZI;
                            bIz = data.elements[ei].JointZJ;

                            //Element Length
                            bL = data.elements[ei].ln.Length * dimension;

                            // Pw starts at zero for each element and is set from Py, Pz or Pxz at
                            // the head of each block. So no block inherits the working value, or a
                            // sign flip, left by a block that ran earlier for the same element.
                            Pw = 0.0;

                            //--------------------
                            //collect load data
                            //--------------------
                            Py = data.Gload[i].GravityVector.X * data.sections[data.elements[ei].sec_no - 1].A * data.materials[data.elements[ei].mat_no - 1].Rho / 1000000 * LoadCaseParamterList[j];
                            Pz = data.Gload[i].GravityVector.Y * data.sections[data.elements[ei].sec_no - 1].A * data.materials[data.elements[ei].mat_no - 1].Rho / 1000000 * LoadCaseParamterList[j];
                            // Pxz is handled by the last block of this loop. That block scales by
                            // the Ch and Cv fractions instead of the plan cosines used for Py and
                            // Pz.
                            Pxz = data.Gload[i].GravityVector.Z * data.sections[data.elements[ei].sec_no - 1].A * data.materials[data.elements[ei].mat_no - 1].Rho / 1000000 * LoadCaseParamterList[j];

                            double GeVx = data.nodes[data.elements[ei].J].X - data.nodes[data.elements[ei].I].X;
                            double GeVy = data.nodes[data.elements[ei].J].Y - data.nodes[data.elements[ei].I].Y;
                            double GeVz = data.nodes[data.elements[ei].J].Z - data.nodes[data.elements[ei].I].Z;

                            // The Y-set results, Mx, Mxj and the helper terms are cleared for each
                            // element, so a block that is skipped leaves zeros instead of the
                            // previous element's numbers. CiZ, CjZ, QiZ, QjZ and M0Z are not in
                            // this list. They keep their last assignment until a Z chain writes
                            // them again.
                            CiY = 0.0;
                            M0Y = 0.0;
                            QiY = 0.0;
                            Mx = 0.0;
                            CjY = 0.0;
                            QjY = 0.0;
                            Mxj = 0.0;
                            Mab = 0.0;
                            Mba = 0.0;
                            Qab = 0.0;
                            Qba = 0.0;
                            bT0 = 0.0;
                            bT1 = 0.0;
                            phai = 0.0;
                            phaj = 0.0;

                            // The Py block runs only when the component is exactly nonzero, so an
                            // element with Py = 0 adds no records from it. The Pz and Pxz blocks
                            // below are tested independently, so one element can add records from
                            // all three blocks under a single load.
                            if (Py != 0)
                            {
                                // Pw is copied before the direction check below and copied again
                                // when the sign changes, so every branch sees the same value.
                                Pw = Py;

                                // Vertical member: the ends differ in Z only, within tol. The plan
                                // direction cosines would be undefined here because Lxy is about
                                // zero. So this branch uses the full intensity without Cx or Cy
                                // factors, and the member's orientation enters only through the
                                // sign check on GeVz.
                                if (Math.Abs(GeVx) < tol && Math.Abs(GeVy) < tol)
                                {
                                    if (GeVz < 0)
                                    {
                                        Py *= -1.0;
                                        Pw = Py;
                                    }

                                    if (aIy == 0.0 && bIy == 0.0)
                                    {
                                        //both end of a member = Pinned
                                        CiY = 0.0;
                                        CjY = 0.0;
                                        // Simply supported: there are no end moments, and each end
                                        // takes half the load. With Py = 2 and bL = 6, QiY = QjY =
                                        // 6 and M0Y = 2·36/8 = 9. The two shears sum to 12, which
                                        // equals Py·bL.
                                        QiY = Py * bL / 2.0;
                                        QjY = Py * bL / 2.0;
                                        M0Y = Py * bL * bL / 8.0;
                                    }
                                    else if (aIy == 1.0 && bIy == 1.0)
                                    {
                                        //both end of a member = Fixed
                                        CiY = -Py * bL * bL / 12.0;
                                        CjY = -Py * bL * bL / 12.0;
                                        QiY = Py * bL / 2.0;
                                        QjY = Py * bL / 2.0;
                                        M0Y = Py * bL * bL / 8.0;
                                    }
                                    else if (aIy == 0.0 && bIy == 1.0)
                                    {
                                        //Start = pin-joint, End = Rigid
                                        CiY = 0.0;
                                        CjY = -Pw * bL * bL / 8.0;
                                        QiY = 3 * Pw * bL / 8.0;
                                        QjY = 5 * Pw * bL / 8.0;
                                        M0Y = 9 * Pw * bL * bL / 128.0;
                                    }
                                    else if (aIy == 1.0 && bIy == 0.0)
                                    {
                                        //Start = Rigid, End = Pin-joint
                                        CiY = -Pw * bL * bL / 8.0;
                                        // This is the mirror of the previous branch: the moment
                                        // -Pw·bL²/8 now sits at I, and the larger 5/8 shear moves
                                        // to I. With Pw = 2 and bL = 6, CiY = -9, QiY = 7.5 and
                                        // QjY = 4.5.
                                        CjY = 0.0;
                                        QiY = 5 * Pw * bL / 8.0;
                                        QjY = 3 * Pw * bL / 8.0;
                                        M0Y = 9 * Pw * bL * bL / 128.0;
                                    }
                                    else if (aIy == 0.0 && bIy != 0.0)
                                    {
                                        //Start = Pin-joint, End = Semi-Rigid
                                        Mab = -Pw * bL * bL / 12.0;
                                        // Spring at J, pin at I. Mab and Mba start as the fully
                                        // fixed end moments, both -Pw·bL²/12, and Qab and Qba as
                                        // the simple shears. The J moment is then reduced
                                        // according to the spring, and the shears are corrected
                                        // for the resulting moment difference.
                                        Mba = -Pw * bL * bL / 12.0;
                                        Qab = Pw * bL / 2.0;
                                        Qba = Pw * bL / 2.0;
                                        CiY = 0.0;
                                        // The end moment at J is the fixed-end pair carried over
                                        // to J and divided by 1 + 3·EIy/(kyj·bL). Take Pw = 2 and
                                        // bL = 6, so Mab = Mba = -6 and the numerator is -9. A
                                        // very large kyj drives the divisor to 1, giving CjY = -9,
                                        // the pin-rigid value. If 3·EIy/(kyj·bL) = 0.5, the
                                        // divisor is 1.5 and CjY = -6. If kyj is 0 with EIy
                                        // positive, the divisor is infinity and CjY comes out as
                                        // zero, the pin-pin value.
                                        CjY = (Mba + 0.5 * Mab) / (1 + 3 * data.elements[ei].EIy / (data.elements[ei].kyj * bL));
                                        // The end-moment difference moves shear between the ends.
                                        // With Pw = 2, bL = 6 and a very stiff spring, CjY = -9,
                                        // so (CiY - CjY)/bL = 1.5, QiY = 6 - 1.5 = 4.5 and QjY = 6
                                        // + 1.5 = 7.5, the same split as the pin-rigid branch. The
                                        // two shears always sum to Qab + Qba.
                                        QiY = Qab - (CiY - CjY) / bL;
                                        QjY = Qba + (CiY - CjY) / bL;
                                        // M0Y takes the simply supported Pw·bL²/8 whatever the
                                        // spring stiffness. The propped branches above use
                                        // 9·Pw·bL²/128 instead.
                                        M0Y = Pw * bL * bL / 8.0;
                                    }
                                    else if (aIy != 0.0 && bIy == 0.0)
                                    {
                                        //Start = Semi-Rigid, End = Pin-joint
                                        Mab = -Pw * bL * bL / 12.0;
                                        Mba = -Pw * bL * bL / 12.0;
                                        Qab = Pw * bL / 2.0;
                                        Qba = Pw * bL / 2.0;
                                        // This mirrors the previous branch with the spring at I:
                                        // CiY = (Mab + Mba/2)/(1 + 3·EIy/(kyi·bL)). Take Pw = 1
                                        // and bL = 12, so Mab = Mba = -12 and the numerator is
                                        // -18. If 3·EIy/(kyi·bL) = 2, the divisor is 3 and CiY =
                                        // -6. Then QiY = 6 - (-6)/12 = 6.5 and QjY = 6 + (-6)/12 =
                                        // 5.5, which sum to Pw·bL = 12.
                                        CiY = (Mab + 0.5 * Mba) / (1 + 3 * data.elements[ei].EIy / (data.elements[ei].kyi * bL));
                                        CjY = 0.0;
                                        QiY = Qab - (CiY - CjY) / bL;
                                        QjY = Qba + (CiY - CjY) / bL;
                                        M0Y = Pw * bL * bL / 8.0;
                                    }
                                    else
                                    {
                                        //Start = Semi-Rigid, End = Semi-Rigid
                                        if (aIy == 1)
                                        {
                                            // This branch is reached when neither flag is 0 and
                                            // they are not both 1. So one end may be rigid with
                                            // the other sprung, or both ends may be sprung. A
                                            // rigid end gets a flexibility of 0, which reduces the
                                            // solve below to the plain fixed-end relation at that
                                            // end.
                                            bT0 = 0;
                                        }
                                        else
                                        {
                                            bT0 = 2 * data.elements[ei].EIy / (data.elements[ei].kyi * bL);
                                        }

                                        // The J end is classed the same way, independently of I,
                                        // using kyj.
                                        if (bIy == 1)
                                        {
                                            bT1 = 0;
                                        }
                                        else
                                        {
                                            bT1 = 2 * data.elements[ei].EIy / (data.elements[ei].kyj * bL);
                                        }

                                        // phai and phaj are 2·bT + 1, so each is 1 for a rigid end
                                        // and grows as its spring softens. Together with bT0 and
                                        // bT1 as the coupling terms, they form the 2x2 system
                                        // solved for the end moments just below.
                                        phai = 2 * bT0 + 1;
                                        phaj = 2 * bT1 + 1;
                                        Mab = Pw * bL * bL / 12.0; //Fixed end moment at start
                                        Mba = Pw * bL * bL / 12.0; //Fixed end moment at end
                                        Qab = Pw * bL / 2.0;
                                        Qba = Pw * bL / 2.0;
                                        // This is the closed-form solution of the two end-moment
                                        // equations; the leading minus gives the Y set negative
                                        // end moments for positive Pw. With Pw = 2 and bL = 6, Mab
                                        // = Mba = 6. Two rigid ends give phai = phaj = 1 and CiY =
                                        // CjY = -6. With bT0 = 0.5 and bT1 = 0, phai = 2, the
                                        // denominator is 2, CiY = -3 and CjY = -(12 - 3)/2 = -4.5.
                                        CiY = -(phaj * Mab - bT1 * Mba) / (phaj * phai - bT1 * bT0);
                                        CjY = -(phai * Mba - bT0 * Mab) / (phai * phaj - bT0 * bT1);
                                        // Continuing that example, the difference CiY - CjY = 1.5
                                        // divided by bL = 6 gives 0.25, so QiY = 6.25 and QjY =
                                        // 5.75.
                                        QiY = Qab + (CiY - CjY) / bL; //Left support shear (final)
                                        QjY = Qba - (CiY - CjY) / bL; //Right support shear (final)
                                        M0Y = Pw * bL * bL / 8.0;
                                    }

                                    //Zaxis
                                    if (aIz == 0.0 && bIz == 0.0)
                                    {
                                        //both end of a member = Pinned
                                        CiZ = 0.0;
                                        // This is the Z set for the same vertical member, chosen
                                        // by the Z flags and using Pw. It follows the same branch
                                        // order as the Y set, but its end moments and M0Z carry
                                        // the opposite sign. A fixed Z end gets +Pw·bL²/12, and
                                        // the pinned M0Z is -Pw·bL²/8.
                                        CjZ = 0.0;
                                        QiZ = Pw * bL / 2.0;
                                        QjZ = Pw * bL / 2.0;
                                        M0Z = -Pw * bL * bL / 8.0;
                                    }
                                    else if (aIz == 1.0 && bIz == 1.0)
                                    {
                                        //both end of a member = Fixed
                                        CiZ = Pw * bL * bL / 12.0;
                                        // With Pw = 2 and bL = 6, the fixed Z branch gives CiZ =
                                        // CjZ = 6, QiZ = QjZ = 6 and M0Z = -9.
                                        CjZ = Pw * bL * bL / 12.0;
                                        QiZ = Pw * bL / 2.0;
                                        QjZ = Pw * bL / 2.0;
                                        M0Z = -Pw * bL * bL / 8.0;
                                    }
                                    else if (aIz == 0.0 && bIz == 1.0)
                                    {
                                        //Start = pin-joint, End = Rigid
                                        CiZ = 0.0;
                                        // Propped Z case, rigid at J: CjZ = +Pw·bL²/8, which is 9
                                        // for Pw = 2 and bL = 6. The shears split 4.5 and 7.5 as
                                        // in the Y set, and M0Z = -5.0625.
                                        CjZ = Pw * bL * bL / 8.0;
                                        QiZ = 3 * Pw * bL / 8.0;
                                        QjZ = 5 * Pw * bL / 8.0;
                                        M0Z = -9 * Pw * bL * bL / 128.0;
                                    }
                                    else if (aIz == 1.0 && bIz == 0.0)
                                    {
                                        //Start = Rigid, End = Pin-joint
                                        CiZ = Pw * bL * bL / 8.0;
                                        CjZ = 0.0;
                                        QiZ = 5 * Pw * bL / 8.0;
                                        QjZ = 3 * Pw * bL / 8.0;
                                        M0Z = -9 * Pw * bL * bL / 128.0;
                                    }
                                    else if (aIz == 0.0 && bIz != 0.0)
                                    {
                                        //Start = Pin-joint, End = Semi-Rigid
                                        Mab = Pw * bL * bL / 12.0;
                                        // Spring at J for the Z set, using EIz and kzj. Mab and
                                        // Mba start positive here, at +Pw·bL²/12, so the reduced
                                        // end moment CjZ comes out with the sign of Pw.
                                        Mba = Pw * bL * bL / 12.0;
                                        Qab = Pw * bL / 2.0;
                                        Qba = Pw * bL / 2.0;
                                        M0Z = -Pw * bL * bL / 8.0;
                                        CiZ = 0.0;
                                        // With Pw = 2, bL = 6 and a very stiff kzj, CjZ = (6 +
                                        // 3)/1 = 9. If 3·EIz/(kzj·bL) = 0.5, it is 9/1.5 = 6. A
                                        // kzj of 0 with positive EIz makes the divisor infinite
                                        // and CjZ zero.
                                        CjZ = (Mba + 0.5 * Mab) / (1 + 3 * data.elements[ei].EIz / (data.elements[ei].kzj * bL));
                                        QiZ = Qab + (CiZ - CjZ) / bL;
                                        QjZ = Qba - (CiZ - CjZ) / bL;
                                        M0Z = -Pw * bL * bL / 8.0;
                                    }
                                    else if (aIz != 0.0 && bIz == 0.0)
                                    {
                                        //Start = Semi-Rigid, End = Pin-joint
                                        Mab = Pw * bL * bL / 12.0;
                                        Mba = Pw * bL * bL / 12.0;
                                        Qab = Pw * bL / 2.0;
                                        Qba = Pw * bL / 2.0;
                                        // Spring at I, pin at J: CiZ = (Mab + Mba/2)/(1 +
                                        // 3·EIz/(kzi·bL)). With Pw = 1, bL = 12 and that ratio
                                        // equal to 2, CiZ = (12 + 6)/3 = 6. Then QiZ = 6 + 6/12 =
                                        // 6.5 and QjZ = 5.5.
                                        CiZ = (Mab + 0.5 * Mba) / (1 + 3 * data.elements[ei].EIz / (data.elements[ei].kzi * bL));
                                        CjZ = 0.0;
                                        QiZ = Qab + (CiZ - CjZ) / bL;
                                        QjZ = Qba - (CiZ - CjZ) / bL;
                                        M0Z = -Pw * bL * bL / 8.0;
                                    }
                                    else
                                    {
                                        //Start = Semi-Rigid, End = Semi-Rigid
                                        if (aIz == 1)
                                        {
                                            bT0 = 0;
                                        }
                                        else
                                        {
                                            bT0 = 2 * data.elements[ei].EIz / (data.elements[ei].kzi * bL);
                                        }

                                        if (bIz == 1)
                                        {
                                            bT1 = 0;
                                        }
                                        else
                                        {
                                            bT1 = 2 * data.elements[ei].EIz / (data.elements[ei].kzj * bL);
                                        }

                                        phai = 2 * bT0 + 1;
                                        phaj = 2 * bT1 + 1;
                                        Mab = Pw * bL * bL / 12.0;
                                        Mba = Pw * bL * bL / 12.0;
                                        Qab = Pw * bL / 2.0;
                                        Qba = Pw * bL / 2.0;
                                        M0Z = -Pw * bL * bL / 8.0;
                                        // This is the same 2x2 solution as the Y set but without
                                        // the leading minus, so Z end moments have the sign of Pw.
                                        // With Pw = 2, bL = 6, bT0 = 0.5 and bT1 = 0, CiZ = 6/2 =
                                        // 3 and CjZ = (12 - 3)/2 = 4.5.
                                        CiZ = (phaj * Mab - bT1 * Mba) / (phaj * phai - bT1 * bT0);
                                        CjZ = (phai * Mba - bT0 * Mab) / (phai * phaj - bT0 * bT1);
                                        // For CiZ = 3, CjZ = 4.5 and bL = 6, the term (CiZ -
                                        // CjZ)/bL is -0.25, so QiZ = 6.25 and QjZ = 5.75.
                                        QiZ = Qab - (CiZ - CjZ) / bL;
                                        QjZ = Qba + (CiZ - CjZ) / bL;
                                    }

                                    // A vertical member under Py gets no Mx. Entry 0 of the force
                                    // vectors is therefore 0 in both the unrotated and the rotated
                                    // records below.
                                    Mx = 0.0;

                                    // RotateAxis equal to 0 gives a single record carrying the
                                    // Y-set results with axis code 2. Any other value splits the
                                    // results between two records, one per bending plane.
                                    if (data.elements[ei].RotateAxis == 0)
                                    {
                                        // Each end is described by a force triple and a moment
                                        // triple in local axes. Here the Y-set shear goes to entry
                                        // 2 and the Y-set end moment to entry 1. Each triple is
                                        // then multiplied by Tcompo[ei].Trans() to give the three
                                        // components stored in the record.
                                        CMQ_FFyi[0, 0] = Mx;
                                        CMQ_FFyi[1, 0] = 0.0;
                                        CMQ_FFyi[2, 0] = QiY;
                                        Aix = (data.Tcompo[ei].Trans() * CMQ_FFyi);
                                        CMQ_FMzi[0, 0] = 0.0;
                                        CMQ_FMzi[1, 0] = CiY;
                                        CMQ_FMzi[2, 0] = 0.0;
                                        Vix = (data.Tcompo[ei].Trans() * CMQ_FMzi);
                                        CMQ_FFyj[0, 0] = 0.0;
                                        CMQ_FFyj[1, 0] = 0.0;
                                        CMQ_FFyj[2, 0] = QjY;
                                        Ajx = (data.Tcompo[ei].Trans() * CMQ_FFyj);
                                        CMQ_FMzj[0, 0] = 0.0;
                                        CMQ_FMzj[1, 0] = CjY;
                                        CMQ_FMzj[2, 0] = 0.0;
                                        Vjx = (data.Tcompo[ei].Trans() * CMQ_FMzj);
                                        // The arguments run: element number (ei + 1), axis code,
                                        // CiY, M0Y, QiY, Mx, the I-end force and moment triples,
                                        // then CjY, QjY, Mxj and the J-end force and moment
                                        // triples. Each call only adds an entry to CMQload, so
                                        // calling this method again appends a second set of
                                        // records.
                                        CMQload.Add(new FEM_CMQ(ei + 1, 2, CiY, M0Y, QiY, Mx, Aix[0, 0], Aix[1, 0], Aix[2, 0], Vix[0, 0], Vix[1, 0], Vix[2, 0], CjY, QjY, Mxj, Ajx[0, 0], Ajx[1, 0], Ajx[2, 0], Vjx[0, 0], Vjx[1, 0], Vjx[2, 0]));
                                    }
                                    else
                                    {
                                        // RotateAxis is read in degrees. The Y-set values are
                                        // scaled by cos(Ra) into the first record and the Z-set
                                        // values by sin(Ra) into the second. For 30 degrees the
                                        // factors are about 0.866 and 0.5, so CiY = -6 becomes
                                        // about -5.196 and CiZ = 6 becomes 3. At 90 degrees
                                        // cos(Ra) is a tiny nonzero number, not exactly 0.
                                        double Ra = (data.elements[ei].RotateAxis * Math.PI / 180);
                                        CMQ_FFyi[0, 0] = Mx;
                                        CMQ_FFyi[1, 0] = 0.0;
                                        // The scaling is applied before the product, so the stored
                                        // triples and the scalar arguments of the same record
                                        // carry the same cos(Ra) factor.
                                        CMQ_FFyi[2, 0] = QiY * Math.Cos(Ra);
                                        Aix = (data.Tcompo[ei].Trans() * CMQ_FFyi);
                                        CMQ_FMzi[0, 0] = 0.0;
                                        CMQ_FMzi[1, 0] = CiY * Math.Cos(Ra);
                                        CMQ_FMzi[2, 0] = 0.0;
                                        Vix = (data.Tcompo[ei].Trans() * CMQ_FMzi);
                                        // The J-end triples of this record are built in CMQ_FFzi
                                        // and CMQ_FMyi from QjY and CjY, and are stored through
                                        // Tix and Tjx.
                                        CMQ_FFzi[0, 0] = Mx;
                                        CMQ_FFzi[1, 0] = 0.0;
                                        CMQ_FFzi[2, 0] = QjY * Math.Cos(Ra);
                                        Tix = (data.Tcompo[ei].Trans() * CMQ_FFzi);
                                        CMQ_FMyi[0, 0] = 0.0;
                                        CMQ_FMyi[1, 0] = CjY * Math.Cos(Ra);
                                        CMQ_FMyi[2, 0] = 0.0;
                                        Tjx = (data.Tcompo[ei].Trans() * CMQ_FMyi);
                                        // This is the first of two records for this element: axis
                                        // code 2, Y-set values times cos(Ra), I-end triples from
                                        // Aix and Vix, and J-end triples from Tix and Tjx.
                                        CMQload.Add(new FEM_CMQ(ei + 1, 2, CiY * Math.Cos(Ra), M0Y * Math.Cos(Ra), QiY * Math.Cos(Ra), Mx, Aix[0, 0], Aix[1, 0], Aix[2, 0], Vix[0, 0], Vix[1, 0], Vix[2, 0], CjY * Math.Cos(Ra), QjY * Math.Cos(Ra), Mxj, Tix[0, 0], Tix[1, 0], Tix[2, 0], Tjx[0, 0], Tjx[1, 0], Tjx[2, 0]));

                                        //Z-axis
                                        Mx = 0.0;
                                        CMQ_FFyj[0, 0] = 0.0;
                                        CMQ_FFyj[1, 0] = QiZ * Math.Sin(Ra);
                                        CMQ_FFyj[2, 0] = 0.0;
                                        Ajx = (data.Tcompo[ei].Trans() * CMQ_FFyj);
                                        CMQ_FMzj[0, 0] = 0.0;
                                        CMQ_FMzj[1, 0] = 0.0;
                                        CMQ_FMzj[2, 0] = CiZ * Math.Sin(Ra);
                                        Vjx = (data.Tcompo[ei].Trans() * CMQ_FMzj);
                                        CMQ_FFzj[0, 0] = 0.0;
                                        CMQ_FFzj[1, 0] = QjZ * Math.Sin(Ra);
                                        CMQ_FFzj[2, 0] = 0.0;
                                        CMQ_FMxi = (data.Tcompo[ei].Trans() * CMQ_FFzj);
                                        CMQ_FMyj[0, 0] = 0.0;
                                        CMQ_FMyj[1, 0] = 0.0;
                                        CMQ_FMyj[2, 0] = CjZ * Math.Sin(Ra);
                                        CMQ_FMxj = (data.Tcompo[ei].Trans() * CMQ_FMyj);
                                        // Axis code 1 marks the Z-set record. Mx, reset to 0
                                        // before this record, is passed in both Mx positions.
                                        CMQload.Add(new FEM_CMQ(ei + 1, 1, CiZ * Math.Sin(Ra), M0Z * Math.Sin(Ra), QiZ * Math.Sin(Ra), Mx, Ajx[0, 0], Ajx[1, 0], Ajx[2, 0], Vjx[0, 0], Vjx[1, 0], Vjx[2, 0], CjZ * Math.Sin(Ra), QjZ * Math.Sin(Ra), Mx, CMQ_FMxi[0, 0], CMQ_FMxi[1, 0], CMQ_FMxi[2, 0], CMQ_FMxj[0, 0], CMQ_FMxj[1, 0], CMQ_FMxj[2, 0]));
                                    }
                                }
                                else
                                {
                                    //Member with slopes
                                    Lxy = Math.Sqrt(GeVx * GeVx + GeVy * GeVy) * dimension;
                                    // Sloped member: Lxy is the plan length times dimension, so
                                    // multiplying by dimension again cancels the scale, and Cx and
                                    // Cy are plain plan direction cosines. For GeVx = 3 and GeVy =
                                    // 4, the unscaled plan length is 5, Cx = 0.6 and Cy = 0.8.
                                    // This branch runs only when GeVx or GeVy reaches tol, so for
                                    // a nonzero dimension Lxy is not zero.
                                    Cx = GeVx / Lxy * dimension; //x/L
                                    Cy = GeVy / Lxy * dimension; //y/L

                                    // On a sloped member the Y set takes Cy times the bending
                                    // formulas, and Mx takes -Pw·bL/2 times Cx. In this chain the
                                    // fixed and propped branches give positive end moments and a
                                    // negative M0Y, while the pinned branch gives a positive M0Y.
                                    if (aIy == 0.0 && bIy == 0.0)
                                    {
                                        //both end of a member = Pinned
                                        CiY = 0.0;
                                        CjY = 0.0;
                                        // With Pw = 2, bL = 10, Cx = 0.6 and Cy = 0.8, QiY = QjY =
                                        // 8, M0Y = 2·100/8·0.8 = 20 and Mx = -2·10/2·0.6 = -6.
                                        QiY = Pw * bL / 2.0 * Cy;
                                        QjY = Pw * bL / 2.0 * Cy;
                                        M0Y = Pw * bL * bL / 8.0 * Cy;
                                        Mx = -Pw * bL / 2.0 * Cx;
                                    }
                                    else if (aIy == 1.0 && bIy == 1.0)
                                    {
                                        //both end of a member = Fixed
                                        CiY = Pw * bL * bL / 12.0 * Cy;
                                        CjY = Pw * bL * bL / 12.0 * Cy;
                                        QiY = Pw * bL / 2.0 * Cy;
                                        QjY = Pw * bL / 2.0 * Cy;
                                        M0Y = -Pw * bL * bL / 8.0 * Cy;
                                        Mx = -Pw * bL / 2.0 * Cx;
                                    }
                                    else if (aIy == 0.0 && bIy == 1.0)
                                    {
                                        //Start = pin-joint, End = Rigid
                                        CiY = 0.0;
                                        // Propped at J: CjY = Pw·bL²/8·Cy, which is 20 for Pw = 2,
                                        // bL = 10 and Cy = 0.8. The shears are 6 and 10, and M0Y =
                                        // -9·200/128·0.8 = -11.25.
                                        CjY = Pw * bL * bL / 8.0 * Cy;
                                        QiY = 3 * Pw * bL / 8.0 * Cy;
                                        QjY = 5 * Pw * bL / 8.0 * Cy;
                                        M0Y = -9 * Pw * bL * bL / 128.0 * Cy;
                                        Mx = -Pw * bL / 2.0 * Cx;
                                    }
                                    else if (aIy == 1.0 && bIy == 0.0)
                                    {
                                        //Start = Rigid, End = Pin-joint
                                        CiY = Pw * bL * bL / 8.0 * Cy;
                                        CjY = 0.0;
                                        QiY = 5 * Pw * bL / 8.0 * Cy;
                                        QjY = 3 * Pw * bL / 8.0 * Cy;
                                        M0Y = -9 * Pw * bL * bL / 128.0 * Cy;
                                        Mx = -Pw * bL / 2.0 * Cx;
                                    }
                                    else if (aIy == 0.0 && bIy != 0.0)
                                    {
                                        //Start = Pin-joint, End = Semi-Rigid
                                        Mab = Pw * bL * bL / 12.0 * Cy;
                                        // Spring at J on a sloped member: Mab and Mba are positive
                                        // and already carry the Cy factor, so the reduced moment
                                        // inherits it. M0Y and Mx are set before the end moments
                                        // and do not depend on them.
                                        Mba = Pw * bL * bL / 12.0 * Cy;
                                        Qab = Pw * bL / 2.0 * Cy;
                                        Qba = Pw * bL / 2.0 * Cy;
                                        M0Y = -Pw * bL * bL / 8.0 * Cy;
                                        Mx = -Pw * bL / 2.0 * Cx;
                                        CiY = 0.0;
                                        // With Pw = 2, bL = 10, Cy = 0.8 and a very stiff kyj, Mab
                                        // = Mba ≈ 13.33 and CjY = 20. Then (CiY - CjY)/bL = -2, so
                                        // QiY = 8 + 2 = 10 and QjY = 8 - 2 = 6.
                                        CjY = (Mba + 0.5 * Mab) / (1 + 3 * data.elements[ei].EIy / (data.elements[ei].kyj * bL));
                                        QiY = Qab - (CiY - CjY) / bL;
                                        QjY = Qba + (CiY - CjY) / bL;
                                    }
                                    else if (aIy != 0.0 && bIy == 0.0)
                                    {
                                        //Start = Semi-Rigid, End = Pin-joint
                                        Mab = Pw * bL * bL / 12.0 * Cy;
                                        Mba = Pw * bL * bL / 12.0 * Cy;
                                        Qab = Pw * bL / 2.0 * Cy;
                                        Qba = Pw * bL / 2.0 * Cy;
                                        M0Y = -Pw * bL * bL / 8.0 * Cy;
                                        Mx = -Pw * bL / 2.0 * Cx;
                                        // Spring at I: with Mab = Mba ≈ 13.33 and 3·EIy/(kyi·bL) =
                                        // 1, the divisor is 2 and CiY = 20/2 = 10. Then QiY = 8 -
                                        // 10/10 = 7 and QjY = 8 + 1 = 9, still summing to Pw·bL·Cy
                                        // = 16.
                                        CiY = (Mab + 0.5 * Mba) / (1 + 3 * data.elements[ei].EIy / (data.elements[ei].kyi * bL));
                                        CjY = 0.0;
                                        QiY = Qab - (CiY - CjY) / bL;
                                        QjY = Qba + (CiY - CjY) / bL;
                                    }
                                    else
                                    {
                                        //Start = Semi-Rigid, End = Semi-Rigid
                                        if (aIy == 1)
                                        {
                                            bT0 = 0;
                                        }
                                        else
                                        {
                                            // The sloped branches reuse the flexibility terms
                                            // unchanged; only Mab, Mba, Qab and Qba carry the Cy
                                            // factor.
                                            bT0 = 2 * data.elements[ei].EIy / (data.elements[ei].kyi * bL);
                                        }

                                        if (bIy == 1)
                                        {
                                            bT1 = 0;
                                        }
                                        else
                                        {
                                            bT1 = 2 * data.elements[ei].EIy / (data.elements[ei].kyj * bL);
                                        }

                                        phai = 2 * bT0 + 1;
                                        phaj = 2 * bT1 + 1;
                                        Mab = Pw * bL * bL / 12.0 * Cy;
                                        Mba = Pw * bL * bL / 12.0 * Cy;
                                        Qab = Pw * bL / 2.0 * Cy;
                                        Qba = Pw * bL / 2.0 * Cy;
                                        // This is the same solve as the vertical Y chain,
                                        // including the leading minus. For two rigid ends (bT0 =
                                        // bT1 = 0), CiY = -Mab and CjY = -Mba, so with Pw = 2, bL
                                        // = 10 and Cy = 0.8 both are about -13.33.
                                        CiY = -(phaj * Mab - bT1 * Mba) / (phaj * phai - bT1 * bT0);
                                        CjY = -(phai * Mba - bT0 * Mab) / (phai * phaj - bT0 * bT1);
                                        QiY = Qab + (CiY - CjY) / bL;
                                        QjY = Qba - (CiY - CjY) / bL;
                                        M0Y = Pw * bL * bL / 8.0 * Cy;
                                        Mx = -Pw * bL / 2.0 * Cx;
                                    }

                                    //Reverse Y
                                    Pw *= -1;
                                    // Pw has just been negated, so the whole Z chain works with
                                    // -Py. The flip is not undone inside this block, but the Pz
                                    // block below sets Pw afresh from Pz. With Py = 2, bL = 10 and
                                    // Cy = 0.8, the pinned Z branch gives QiZ = -8 and M0Z = -20.
                                    if (aIz == 0.0 && bIz == 0.0)
                                    {
                                        //both end of a member = Pinned
                                        CiZ = 0.0;
                                        CjZ = 0.0;
                                        QiZ = Pw * bL / 2.0 * Cy;
                                        QjZ = Pw * bL / 2.0 * Cy;
                                        M0Z = Pw * bL * bL / 8.0 * Cy;
                                        // Each Z branch overwrites Mx, so the value passed on is
                                        // the Z-chain one. With Pw = -2, bL = 10 and Cx = 0.6, Mx
                                        // = +6, where the Y chain had produced -6.
                                        Mx = -Pw * bL / 2.0 * Cx;
                                    }
                                    else if (aIz == 1.0 && bIz == 1.0)
                                    {
                                        //both end of a member = Fixed
                                        CiZ = Pw * bL * bL / 12.0 * Cy;
                                        CjZ = Pw * bL * bL / 12.0 * Cy;
                                        QiZ = Pw * bL / 2.0 * Cy;
                                        QjZ = Pw * bL / 2.0 * Cy;
                                        M0Z = -Pw * bL * bL / 8.0 * Cy;
                                        Mx = -Pw * bL / 2.0 * Cx;
                                    }
                                    else if (aIz == 0.0 && bIz == 1.0)
                                    {
                                        //Start = pin-joint, End = Rigid
                                        CiZ = 0.0;
                                        CjZ = Pw * bL * bL / 8.0 * Cy;
                                        QiZ = 3 * Pw * bL / 8.0 * Cy;
                                        QjZ = 5 * Pw * bL / 8.0 * Cy;
                                        M0Z = -9 * Pw * bL * bL / 128.0 * Cy;
                                        Mx = -Pw * bL / 2.0 * Cx;
                                    }
                                    else if (aIz == 1.0 && bIz == 0.0)
                                    {
                                        //Start = Rigid, End = Pin-joint
                                        CiZ = Pw * bL * bL / 8.0 * Cy;
                                        CjZ = 0.0;
                                        QiZ = 5 * Pw * bL / 8.0 * Cy;
                                        QjZ = 3 * Pw * bL / 8.0 * Cy;
                                        M0Z = -9 * Pw * bL * bL / 128.0 * Cy;
                                        Mx = -Pw * bL / 2.0 * Cx;
                                    }
                                    else if (aIz == 0.0 && bIz != 0.0)
                                    {
                                        //Start = Pin-joint, End = Semi-Rigid
                                        Mab = Pw * bL * bL / 12.0 * Cy;
                                        Mba = Pw * bL * bL / 12.0 * Cy;
                                        Qab = Pw * bL / 2.0 * Cy;
                                        Qba = Pw * bL / 2.0 * Cy;
                                        M0Y = -Pw * bL * bL / 8.0 * Cy;
                                        Mx = -Pw * bL / 2.0 * Cx;
                                        CiZ = 0.0;
                                        // Z spring at J, using EIz and kzj with Cy-scaled starting
                                        // moments. With Pw = -2, bL = 10, Cy = 0.8 and a ratio
                                        // 3·EIz/(kzj·bL) of 0.5, Mab ≈ -13.33, the numerator is
                                        // -20 and CjZ ≈ -13.33. Then QiZ ≈ -8 - 1.33 = -9.33 and
                                        // QjZ ≈ -6.67.
                                        CjZ = (Mba + 0.5 * Mab) / (1 + 3 * data.elements[ei].EIz / (data.elements[ei].kzj * bL));
                                        QiZ = Qab - (CiZ - CjZ) / bL;
                                        QjZ = Qba + (CiZ - CjZ) / bL;
                                    }
                                    else if (aIz != 0.0 && bIz == 0.0)
                                    {
                                        //Start = Semi-Rigid, End = Pin-joint
                                        Mab = Pw * bL * bL / 12.0 * Cy;
                                        Mba = Pw * bL * bL / 12.0 * Cy;
                                        Qab = Pw * bL / 2.0 * Cy;
                                        Qba = Pw * bL / 2.0 * Cy;
                                        M0Z = -Pw * bL * bL / 8.0 * Cy;
                                        Mx = -Pw * bL / 2.0 * Cx;
                                        // Z spring at I: for the same numbers with a ratio of 1,
                                        // the divisor is 2 and CiZ = -20/2 = -10. Then QiZ = -8 -
                                        // (-10)/10 = -7 and QjZ = -8 + (-1) = -9.
                                        CiZ = (Mab + 0.5 * Mba) / (1 + 3 * data.elements[ei].EIz / (data.elements[ei].kzi * bL));
                                        CjZ = 0.0;
                                        QiZ = Qab - (CiZ - CjZ) / bL;
                                        QjZ = Qba + (CiZ - CjZ) / bL;
                                    }
                                    else
                                    {
                                        //Start = Semi-Rigid, End = Semi-Rigid
                                        if (aIz == 1)
                                        {
                                            bT0 = 0;
                                        }
                                        else
                                        {
                                            bT0 = 2 * data.elements[ei].EIz / (data.elements[ei].kzi * bL);
                                        }

                                        if (bIz == 1)
                                        {
                                            bT1 = 0;
                                        }
                                        else
                                        {
                                            bT1 = 2 * data.elements[ei].EIz / (data.elements[ei].kzj * bL);
                                        }

                                        phai = 2 * bT0 + 1;
                                        phaj = 2 * bT1 + 1;
                                        Mab = Pw * bL * bL / 12.0 * Cy;
                                        Mba = Pw * bL * bL / 12.0 * Cy;
                                        Qab = Pw * bL / 2.0 * Cy;
                                        Qba = Pw * bL / 2.0 * Cy;
                                        M0Z = -Pw * bL * bL / 8.0 * Cy;
                                        Mx = -Pw * bL / 2.0 * Cx;
                                        // This solve has no leading minus, so the end moments keep
                                        // the sign of Pw. With Pw = -2, bL = 10, Cy = 0.8 and both
                                        // ends rigid, CiZ = CjZ ≈ -13.33.
                                        CiZ = (phaj * Mab - bT1 * Mba) / (phaj * phai - bT1 * bT0);
                                        CjZ = (phai * Mba - bT0 * Mab) / (phai * phaj - bT0 * bT1);
                                        QiZ = Qab - (CiZ - CjZ) / bL;
                                        QjZ = Qba + (CiZ - CjZ) / bL;
                                    }

                                    // Unrotated sloped member: one record with axis code 1 is
                                    // built from the Z-set values. The shear goes to entry 1 and
                                    // the moment to entry 2, and the Z-chain Mx sits in entry 0 of
                                    // both end force vectors.
                                    if (data.elements[ei].RotateAxis == 0)
                                    {
                                        CMQ_FFyi[0, 0] = Mx;
                                        CMQ_FFyi[1, 0] = QiZ;
                                        CMQ_FFyi[2, 0] = 0.0;
                                        Aix = (data.Tcompo[ei].Trans() * CMQ_FFyi);
                                        CMQ_FMzi[0, 0] = 0.0;
                                        CMQ_FMzi[1, 0] = 0.0;
                                        CMQ_FMzi[2, 0] = CiZ;
                                        Vix = (data.Tcompo[ei].Trans() * CMQ_FMzi);
                                        CMQ_FFyj[0, 0] = Mx;
                                        CMQ_FFyj[1, 0] = QjZ;
                                        CMQ_FFyj[2, 0] = 0.0;
                                        Ajx = (data.Tcompo[ei].Trans() * CMQ_FFyj);
                                        CMQ_FMzj[0, 0] = 0.0;
                                        CMQ_FMzj[1, 0] = 0.0;
                                        CMQ_FMzj[2, 0] = CjZ;
                                        Vjx = (data.Tcompo[ei].Trans() * CMQ_FMzj);
                                        // In this record Mx is passed in both Mx positions, where
                                        // the vertical record above passed Mxj.
                                        CMQload.Add(new FEM_CMQ(ei + 1, 1, CiZ, M0Z, QiZ, Mx, Aix[0, 0], Aix[1, 0], Aix[2, 0], Vix[0, 0], Vix[1, 0], Vix[2, 0], CjZ, QjZ, Mx, Ajx[0, 0], Ajx[1, 0], Ajx[2, 0], Vjx[0, 0], Vjx[1, 0], Vjx[2, 0]));
                                    }
                                    else
                                    {
                                        // Rotated sloped member: the trigonometric factors swap
                                        // relative to the vertical case, with the Y set taking
                                        // sin(Ra) and the Z set cos(Ra). For 30 degrees that is
                                        // 0.5 on the Y record and about 0.866 on the Z record.
                                        double Ra = (data.elements[ei].RotateAxis * Math.PI / 180);
                                        // The first record's force vectors carry the Z-chain Mx in
                                        // entry 0, and the record's scalar Mx arguments carry the
                                        // same value.
                                        CMQ_FFyi[0, 0] = Mx;
                                        CMQ_FFyi[1, 0] = 0.0;
                                        CMQ_FFyi[2, 0] = QiY * Math.Sin(Ra);
                                        Aix = (data.Tcompo[ei].Trans() * CMQ_FFyi);
                                        CMQ_FMzi[0, 0] = 0.0;
                                        CMQ_FMzi[1, 0] = CiY * Math.Sin(Ra);
                                        CMQ_FMzi[2, 0] = 0.0;
                                        Vix = (data.Tcompo[ei].Trans() * CMQ_FMzi);
                                        CMQ_FFzi[0, 0] = Mx;
                                        CMQ_FFzi[1, 0] = 0.0;
                                        CMQ_FFzi[2, 0] = QjY * Math.Sin(Ra);
                                        Tix = (data.Tcompo[ei].Trans() * CMQ_FFzi);
                                        CMQ_FMyi[0, 0] = 0.0;
                                        CMQ_FMyi[1, 0] = CjY * Math.Sin(Ra);
                                        CMQ_FMyi[2, 0] = 0.0;
                                        Tjx = (data.Tcompo[ei].Trans() * CMQ_FMyi);
                                        CMQload.Add(new FEM_CMQ(ei + 1, 2, CiY * Math.Sin(Ra), M0Y * Math.Sin(Ra), QiY * Math.Sin(Ra), Mx, Aix[0, 0], Aix[1, 0], Aix[2, 0], Vix[0, 0], Vix[1, 0], Vix[2, 0], CjY * Math.Sin(Ra), QjY * Math.Sin(Ra), Mx, Tix[0, 0], Tix[1, 0], Tix[2, 0], Tjx[0, 0], Tjx[1, 0], Tjx[2, 0]));

                                        //Z-axis
                                        Mx = 0.0;
                                        CMQ_FFyj[0, 0] = 0.0;
                                        CMQ_FFyj[1, 0] = QiZ * Math.Cos(Ra);
                                        CMQ_FFyj[2, 0] = 0.0;
                                        Ajx = (data.Tcompo[ei].Trans() * CMQ_FFyj);
                                        CMQ_FMzj[0, 0] = 0.0;
                                        CMQ_FMzj[1, 0] = 0.0;
                                        CMQ_FMzj[2, 0] = CiZ * Math.Cos(Ra);
                                        Vjx = (data.Tcompo[ei].Trans() * CMQ_FMzj);
                                        CMQ_FFzj[0, 0] = 0.0;
                                        CMQ_FFzj[1, 0] = QjZ * Math.Cos(Ra);
                                        CMQ_FFzj[2, 0] = 0.0;
                                        CMQ_FMxi = (data.Tcompo[ei].Trans() * CMQ_FFzj);
                                        CMQ_FMyj[0, 0] = 0.0;
                                        CMQ_FMyj[1, 0] = 0.0;
                                        CMQ_FMyj[2, 0] = CjZ * Math.Cos(Ra);
                                        CMQ_FMxj = (data.Tcompo[ei].Trans() * CMQ_FMyj);
                                        CMQload.Add(new FEM_CMQ(ei + 1, 1, CiZ * Math.Cos(Ra), M0Z * Math.Cos(Ra), QiZ * Math.Cos(Ra), Mx, Ajx[0, 0], Ajx[1, 0], Ajx[2, 0], Vjx[0, 0], Vjx[1, 0], Vjx[2, 0], CjZ * Math.Cos(Ra), QjZ * Math.Cos(Ra), Mx, CMQ_FMxi[0, 0], CMQ_FMxi[1, 0], CMQ_FMxi[2, 0], CMQ_FMxj[0, 0], CMQ_FMxj[1, 0], CMQ_FMxj[2, 0]));
                                    }
                                }
                            }

                            // The Pz block repeats the Py layout using the GravityVector.Y
                            // component. Its sign handling differs: Pz itself is never changed,
                            // only its copy in Pw, which the vertical branch may flip once for a
                            // downward member and again before the Z set.
                            if (Pz != 0)
                            {
                                Pw = Pz;

                                if (Math.Abs(GeVx) < tol && Math.Abs(GeVy) < tol)
                                {
                                    // For a downward member (GeVz < 0) the Y set sees -Pz and,
                                    // after the later flip, the Z set sees +Pz. For an upward
                                    // member the Y set sees +Pz and the Z set -Pz.
                                    if (GeVz < 0)
                                        Pw *= -1;

                                    // This Y chain matches the vertical Py chain term for term,
                                    // with Pw in place of Py.
                                    if (aIy == 0.0 && bIy == 0.0)
                                    {
                                        //both end of a member = Pinned
                                        CiY = 0.0;
                                        CjY = 0.0;
                                        QiY = Pw * bL / 2.0;
                                        QjY = Pw * bL / 2.0;
                                        // With Pw = 3 and bL = 4, QiY = QjY = 6 and M0Y = 3·16/8 =
                                        // 6.
                                        M0Y = Pw * bL * bL / 8.0;
                                    }
                                    else if (aIy == 1.0 && bIy == 1.0)
                                    {
                                        //both end of a member = Fixed
                                        CiY = -Pw * bL * bL / 12.0;
                                        // Fixed ends: CiY = CjY = -3·16/12 = -4 for the same
                                        // numbers, with the shears unchanged at 6.
                                        CjY = -Pw * bL * bL / 12.0;
                                        QiY = Pw * bL / 2.0;
                                        QjY = Pw * bL / 2.0;
                                        M0Y = Pw * bL * bL / 8.0;
                                    }
                                    else if (aIy == 0.0 && bIy == 1.0)
                                    {
                                        //Start = pin-joint, End = Rigid
                                        CiY = 0.0;
                                        // Propped at J: CjY = -3·16/8 = -6, QiY = 4.5, QjY = 7.5
                                        // and M0Y = 9·48/128 = 3.375 for Pw = 3 and bL = 4.
                                        CjY = -Pw * bL * bL / 8.0;
                                        QiY = 3 * Pw * bL / 8.0;
                                        QjY = 5 * Pw * bL / 8.0;
                                        M0Y = 9 * Pw * bL * bL / 128.0;
                                    }
                                    else if (aIy == 1.0 && bIy == 0.0)
                                    {
                                        //Start = Rigid, End = Pin-joint
                                        CiY = -Pw * bL * bL / 8.0;
                                        CjY = 0.0;
                                        QiY = 5 * Pw * bL / 8.0;
                                        QjY = 3 * Pw * bL / 8.0;
                                        M0Y = 9 * Pw * bL * bL / 128.0;
                                    }
                                    else if (aIy == 0.0 && bIy != 0.0)
                                    {
                                        //Start = Pin-joint, End = Semi-Rigid
                                        Mab = -Pw * bL * bL / 12.0;
                                        Mba = -Pw * bL * bL / 12.0;
                                        Qab = Pw * bL / 2.0;
                                        Qba = Pw * bL / 2.0;
                                        CiY = 0.0;
                                        // With Pw = 3 and bL = 4, Mab = Mba = -4 and the numerator
                                        // is -6. If 3·EIy/(kyj·bL) = 1, the divisor is 2 and CjY =
                                        // -3. Then QiY = 6 - 0.75 = 5.25 and QjY = 6.75.
                                        CjY = (Mba + 0.5 * Mab) / (1 + 3 * data.elements[ei].EIy / (data.elements[ei].kyj * bL));
                                        QiY = Qab - (CiY - CjY) / bL;
                                        QjY = Qba + (CiY - CjY) / bL;
                                        M0Y = Pw * bL * bL / 8.0;
                                    }
                                    else if (aIy != 0.0 && bIy == 0.0)
                                    {
                                        //Start = Semi-Rigid, End = Pin-joint
                                        Mab = -Pw * bL * bL / 12.0;
                                        Mba = -Pw * bL * bL / 12.0;
                                        Qab = Pw * bL / 2.0;
                                        Qba = Pw * bL / 2.0;
                                        CiY = (Mab + 0.5 * Mba) / (1 + 3 * data.elements[ei].EIy / (data.elements[ei].kyi * bL));
                                        CjY = 0.0;
                                        QiY = Qab - (CiY - CjY) / bL;
                                        QjY = Qba + (CiY - CjY) / bL;
                                        M0Y = Pw * bL * bL / 8.0;
                                    }
                                    else
                                    {
                                        //Start = Semi-Rigid, End = Semi-Rigid
                                        if (aIy == 1)
                                        {
                                            bT0 = 0;
                                        }
                                        else
                                        {
                                            bT0 = 2 * data.elements[ei].EIy / (data.elements[ei].kyi * bL);
                                        }

                                        if (bIy == 1)
                                        {
                                            bT1 = 0;
                                        }
                                        else
                                        {
                                            bT1 = 2 * data.elements[ei].EIy / (data.elements[ei].kyj * bL);
                                        }

                                        phai = 2 * bT0 + 1;
                                        phaj = 2 * bT1 + 1;
                                        Mab = Pw * bL * bL / 12.0;
                                        Mba = Pw * bL * bL / 12.0;
                                        Qab = Pw * bL / 2.0;
                                        Qba = Pw * bL / 2.0;
                                        // With Mab = Mba = 4 and bT0 = bT1 = 0.5, phai = phaj = 2
                                        // and the denominator is 4 - 0.25 = 3.75. So CiY = CjY =
                                        // -(8 - 2)/3.75 = -1.6, and the shears stay at 6 because
                                        // the two end moments are equal.
                                        CiY = -(phaj * Mab - bT1 * Mba) / (phaj * phai - bT1 * bT0);
                                        CjY = -(phai * Mba - bT0 * Mab) / (phai * phaj - bT0 * bT1);
                                        QiY = Qab + (CiY - CjY) / bL;
                                        QjY = Qba - (CiY - CjY) / bL;
                                        M0Y = Pw * bL * bL / 8.0;
                                    }

                                    //Zaxis
                                    Pw *= -1;
                                    // Pw now holds the opposite of the value the Y chain used. For
                                    // an upward member with Pz = 3 and bL = 4, the Z chain works
                                    // with -3, so the pinned branch gives QiZ = QjZ = -6 and M0Z =
                                    // 6.
                                    if (aIz == 0.0 && bIz == 0.0)
                                    {
                                        //both end of a member = Pinned
                                        CiZ = 0.0;
                                        CjZ = 0.0;
                                        QiZ = Pw * bL / 2.0;
                                        QjZ = Pw * bL / 2.0;
                                        M0Z = -Pw * bL * bL / 8.0;
                                    }
                                    else if (aIz == 1.0 && bIz == 1.0)
                                    {
                                        //both end of a member = Fixed
                                        CiZ = Pw * bL * bL / 12.0;
                                        // With Pw = -3 and bL = 4, the fixed branch gives CiZ =
                                        // CjZ = -4 and shears of -6.
                                        CjZ = Pw * bL * bL / 12.0;
                                        QiZ = Pw * bL / 2.0;
                                        QjZ = Pw * bL / 2.0;
                                        M0Z = -Pw * bL * bL / 8.0;
                                    }
                                    else if (aIz == 0.0 && bIz == 1.0)
                                    {
                                        //Start = pin-joint, End = Rigid
                                        CiZ = 0.0;
                                        CjZ = Pw * bL * bL / 8.0;
                                        QiZ = 3 * Pw * bL / 8.0;
                                        QjZ = 5 * Pw * bL / 8.0;
                                        M0Z = -9 * Pw * bL * bL / 128.0;
                                    }
                                    else if (aIz == 1.0 && bIz == 0.0)
                                    {
                                        //Start = Rigid, End = Pin-joint
                                        CiZ = Pw * bL * bL / 8.0;
                                        CjZ = 0.0;
                                        QiZ = 5 * Pw * bL / 8.0;
                                        QjZ = 3 * Pw * bL / 8.0;
                                        M0Z = -9 * Pw * bL * bL / 128.0;
                                    }
                                    else if (aIz == 0.0 && bIz != 0.0)
                                    {
                                        //Start = Pin-joint, End = Semi-Rigid
                                        Mab = Pw * bL * bL / 12.0;
                                        Mba = Pw * bL * bL / 12.0;
                                        Qab = Pw * bL / 2.0;
                                        Qba = Pw * bL / 2.0;
                                        M0Y = -Pw * bL * bL / 8.0;
                                        CiZ = 0.0;
                                        // With Pw = -3 and bL = 4, Mab = -4 and the numerator is
                                        // -6. A ratio 3·EIz/(kzj·bL) of 1 gives CjZ = -3, so QiZ =
                                        // -6 + 0.75 = -5.25 and QjZ = -6.75.
                                        CjZ = (Mba + 0.5 * Mab) / (1 + 3 * data.elements[ei].EIz / (data.elements[ei].kzj * bL));
                                        QiZ = Qab + (CiZ - CjZ) / bL;
                                        QjZ = Qba - (CiZ - CjZ) / bL;
                                        M0Z = -Pw * bL * bL / 8.0;
                                    }
                                    else if (aIz != 0.0 && bIz == 0.0)
                                    {
                                        //Start = Semi-Rigid, End = Pin-joint
                                        Mab = Pw * bL * bL / 12.0;
                                        Mba = Pw * bL * bL / 12.0;
                                        Qab = Pw * bL / 2.0;
                                        Qba = Pw * bL / 2.0;
                                        CiZ = (Mab + 0.5 * Mba) / (1 + 3 * data.elements[ei].EIz / (data.elements[ei].kzi * bL));
                                        CjZ = 0.0;
                                        QiZ = Qab + (CiZ - CjZ) / bL;
                                        QjZ = Qba - (CiZ - CjZ) / bL;
                                        M0Z = -Pw * bL * bL / 8.0;
                                    }
                                    else
                                    {
                                        //Start = Semi-Rigid, End = Semi-Rigid
                                        if (aIz == 1)
                                        {
                                            bT0 = 0;
                                        }
                                        else
                                        {
                                            bT0 = 2 * data.elements[ei].EIz / (data.elements[ei].kzi * bL);
                                        }

                                        if (bIz == 1)
                                        {
                                            bT1 = 0;
                                        }
                                        else
                                        {
                                            bT1 = 2 * data.elements[ei].EIz / (data.elements[ei].kzj * bL);
                                        }

                                        phai = 2 * bT0 + 1;
                                        phaj = 2 * bT1 + 1;
                                        Mab = Pw * bL * bL / 12.0;
                                        Mba = Pw * bL * bL / 12.0;
                                        Qab = Pw * bL / 2.0;
                                        Qba = Pw * bL / 2.0;
                                        M0Z = -Pw * bL * bL / 8.0;
                                        // With Pw = -3, bL = 4 and bT0 = bT1 = 0.5, Mab = -4, and
                                        // CiZ = CjZ = (2·(-4) - 0.5·(-4))/3.75 = -1.6.
                                        CiZ = (phaj * Mab - bT1 * Mba) / (phaj * phai - bT1 * bT0);
                                        CjZ = (phai * Mba - bT0 * Mab) / (phai * phaj - bT0 * bT1);
                                        QiZ = Qab - (CiZ - CjZ) / bL;
                                        QjZ = Qba + (CiZ - CjZ) / bL;
                                    }

                                    // A vertical member under Pz gets no Mx.
                                    Mx = 0.0;

                                    // Unrotated: a single record with the Z-set values and axis
                                    // code 1, shear in entry 1 and moment in entry 2, laid out
                                    // like the sloped Py record.
                                    if (data.elements[ei].RotateAxis == 0)
                                    {
                                        CMQ_FFyi[0, 0] = Mx;
                                        CMQ_FFyi[1, 0] = QiZ;
                                        CMQ_FFyi[2, 0] = 0.0;
                                        Aix = (data.Tcompo[ei].Trans() * CMQ_FFyi);
                                        CMQ_FMzi[0, 0] = 0.0;
                                        CMQ_FMzi[1, 0] = 0.0;
                                        CMQ_FMzi[2, 0] = CiZ;
                                        Vix = (data.Tcompo[ei].Trans() * CMQ_FMzi);
                                        CMQ_FFyj[0, 0] = Mx;
                                        CMQ_FFyj[1, 0] = QjZ;
                                        CMQ_FFyj[2, 0] = 0.0;
                                        Ajx = (data.Tcompo[ei].Trans() * CMQ_FFyj);
                                        CMQ_FMzj[0, 0] = 0.0;
                                        CMQ_FMzj[1, 0] = 0.0;
                                        CMQ_FMzj[2, 0] = CjZ;
                                        Vjx = (data.Tcompo[ei].Trans() * CMQ_FMzj);
                                        CMQload.Add(new FEM_CMQ(ei + 1, 1, CiZ, M0Z, QiZ, Mx, Aix[0, 0], Aix[1, 0], Aix[2, 0], Vix[0, 0], Vix[1, 0], Vix[2, 0], CjZ, QjZ, Mx, Ajx[0, 0], Ajx[1, 0], Ajx[2, 0], Vjx[0, 0], Vjx[1, 0], Vjx[2, 0]));
                                    }
                                    else
                                    {
                                        // Rotated vertical member under Pz: the Z set goes first
                                        // with cos(Ra) and axis code 1, then the Y set with
                                        // sin(Ra) and axis code 2. This record order is the
                                        // reverse of the vertical Py case.
                                        double Ra = (data.elements[ei].RotateAxis * Math.PI / 180);
                                        CMQ_FFyi[0, 0] = Mx;
                                        CMQ_FFyi[1, 0] = QiZ * Math.Cos(Ra);
                                        CMQ_FFyi[2, 0] = 0.0;
                                        Aix = (data.Tcompo[ei].Trans() * CMQ_FFyi);
                                        CMQ_FMzi[0, 0] = 0.0;
                                        CMQ_FMzi[1, 0] = 0.0;
                                        CMQ_FMzi[2, 0] = CiZ * Math.Cos(Ra);
                                        Vix = (data.Tcompo[ei].Trans() * CMQ_FMzi);
                                        CMQ_FFzi[0, 0] = Mx;
                                        CMQ_FFzi[1, 0] = QjZ * Math.Cos(Ra);
                                        CMQ_FFzi[2, 0] = 0.0;
                                        Tix = (data.Tcompo[ei].Trans() * CMQ_FFzi);
                                        CMQ_FMyi[0, 0] = 0.0;
                                        CMQ_FMyi[1, 0] = 0.0;
                                        CMQ_FMyi[2, 0] = CjZ * Math.Cos(Ra);
                                        Tjx = (data.Tcompo[ei].Trans() * CMQ_FMyi);
                                        // First record: Z set times cos(Ra), I-end triples from
                                        // Aix and Vix, J-end triples from Tix and Tjx.
                                        CMQload.Add(new FEM_CMQ(ei + 1, 1, CiZ * Math.Cos(Ra), M0Z * Math.Cos(Ra), QiZ * Math.Cos(Ra), Mx, Aix[0, 0], Aix[1, 0], Aix[2, 0], Vix[0, 0], Vix[1, 0], Vix[2, 0], CjZ * Math.Cos(Ra), QjZ * Math.Cos(Ra), Mx, Tix[0, 0], Tix[1, 0], Tix[2, 0], Tjx[0, 0], Tjx[1, 0], Tjx[2, 0]));

                                        //Y-AXIS
                                        Mx = 0.0;
                                        CMQ_FFyj[0, 0] = 0.0;
                                        CMQ_FFyj[1, 0] = 0.0;
                                        CMQ_FFyj[2, 0] = QiY * Math.Sin(Ra);
                                        Ajx = (data.Tcompo[ei].Trans() * CMQ_FFyj);
                                        CMQ_FMzj[0, 0] = 0.0;
                                        CMQ_FMzj[1, 0] = CiY * Math.Sin(Ra);
                                        CMQ_FMzj[2, 0] = 0.0;
                                        Vjx = (data.Tcompo[ei].Trans() * CMQ_FMzj);
                                        CMQ_FFzj[0, 0] = 0.0;
                                        CMQ_FFzj[1, 0] = 0.0;
                                        CMQ_FFzj[2, 0] = QjY * Math.Sin(Ra);
                                        CMQ_FMxi = (data.Tcompo[ei].Trans() * CMQ_FFzj);
                                        CMQ_FMyj[0, 0] = 0.0;
                                        CMQ_FMyj[1, 0] = CjY * Math.Sin(Ra);
                                        CMQ_FMyj[2, 0] = 0.0;
                                        CMQ_FMxj = (data.Tcompo[ei].Trans() * CMQ_FMyj);
                                        // This record has axis code 2, so for a rotated vertical
                                        // element each load case adds a Z-set record followed by a
                                        // Y-set record.
                                        CMQload.Add(new FEM_CMQ(ei + 1, 2, CiY * Math.Sin(Ra), M0Y * Math.Sin(Ra), QiY * Math.Sin(Ra), Mx, Ajx[0, 0], Ajx[1, 0], Ajx[2, 0], Vjx[0, 0], Vjx[1, 0], Vjx[2, 0], CjY * Math.Sin(Ra), QjY * Math.Sin(Ra), Mx, CMQ_FMxi[0, 0], CMQ_FMxi[1, 0], CMQ_FMxi[2, 0], CMQ_FMxj[0, 0], CMQ_FMxj[1, 0], CMQ_FMxj[2, 0]));
                                    }
                                }
                                else
                                {
                                    //Member with slopes
                                    Lxy = Math.Sqrt(GeVx * GeVx + GeVy * GeVy) * dimension;
                                    // Sloped member under Pz: the plan cosines are computed as in
                                    // the Py block, but their roles swap, with Cx scaling the
                                    // shears and moments and Cy scaling Mx.
                                    Cy = GeVy / Lxy * dimension;
                                    Cx = GeVx / Lxy * dimension;
                                    // Pw is negated here and again before the Z chain, so the Y
                                    // chain works with -Pz and the Z chain with +Pz. For Pz = 2,
                                    // bL = 10, Cx = 0.6 and Cy = 0.8, the pinned Y branch gives
                                    // QiY = -6, M0Y = -15 and Mx = 8.
                                    Pw *= -1;

                                    if (aIy == 0.0 && bIy == 0.0)
                                    {
                                        //both end of a member = Pinned
                                        CiY = 0.0;
                                        CjY = 0.0;
                                        QiY = Pw * bL / 2.0 * Cx;
                                        QjY = Pw * bL / 2.0 * Cx;
                                        M0Y = Pw * bL * bL / 8.0 * Cx;
                                        Mx = -Pw * bL / 2.0 * Cy;
                                    }
                                    else if (aIy == 1.0 && bIy == 1.0)
                                    {
                                        //both end of a member = Fixed
                                        CiY = Pw * bL * bL / 12.0 * Cx;
                                        // With Pw = -2, bL = 10 and Cx = 0.6, the fixed branch
                                        // gives CiY = CjY = -10, QiY = QjY = -6 and M0Y = 15.
                                        CjY = Pw * bL * bL / 12.0 * Cx;
                                        QiY = Pw * bL / 2.0 * Cx;
                                        QjY = Pw * bL / 2.0 * Cx;
                                        M0Y = -Pw * bL * bL / 8.0 * Cx;
                                        Mx = -Pw * bL / 2.0 * Cy;
                                    }
                                    else if (aIy == 0.0 && bIy == 1.0)
                                    {
                                        //Start = pin-joint, End = Rigid
                                        CiY = 0.0;
                                        CjY = Pw * bL * bL / 8.0 * Cx;
                                        QiY = 3 * Pw * bL / 8.0 * Cx;
                                        QjY = 5 * Pw * bL / 8.0 * Cx;
                                        M0Y = -9 * Pw * bL * bL / 128.0 * Cx;
                                        Mx = -Pw * bL / 2.0 * Cy;
                                    }
                                    else if (aIy == 1.0 && bIy == 0.0)
                                    {
                                        //Start = Rigid, End = Pin-joint
                                        CiY = Pw * bL * bL / 8.0 * Cx;
                                        CjY = 0.0;
                                        QiY = 5 * Pw * bL / 8.0 * Cx;
                                        QjY = 3 * Pw * bL / 8.0 * Cx;
                                        M0Y = -9 * Pw * bL * bL / 128.0 * Cx;
                                        Mx = -Pw * bL / 2.0 * Cy;
                                    }
                                    else if (aIy == 0.0 && bIy != 0.0)
                                    {
                                        //Start = Pin-joint, End = Semi-Rigid
                                        Mab = Pw * bL * bL / 12.0 * Cx;
                                        Mba = Pw * bL * bL / 12.0 * Cx;
                                        Qab = Pw * bL / 2.0 * Cx;
                                        Qba = Pw * bL / 2.0 * Cx;
                                        M0Y = -Pw * bL * bL / 8.0 * Cx;
                                        Mx = -Pw * bL / 2.0 * Cy;
                                        CiY = 0.0;
                                        // With Pw = -2, bL = 10 and Cx = 0.6, Mab = -10 and the
                                        // numerator is -15. A ratio of 2 gives a divisor of 3 and
                                        // CjY = -5, so QiY = -6 - 0.5 = -6.5 and QjY = -5.5.
                                        CjY = (Mba + 0.5 * Mab) / (1 + 3 * data.elements[ei].EIy / (data.elements[ei].kyj * bL));
                                        QiY = Qab - (CiY - CjY) / bL;
                                        QjY = Qba + (CiY - CjY) / bL;
                                    }
                                    else if (aIy != 0.0 && bIy == 0.0)
                                    {
                                        //Start = Semi-Rigid, End = Pin-joint
                                        Mab = Pw * bL * bL / 12.0 * Cx;
                                        Mba = Pw * bL * bL / 12.0 * Cx;
                                        Qab = Pw * bL / 2.0 * Cx;
                                        Qba = Pw * bL / 2.0 * Cx;
                                        M0Y = -Pw * bL * bL / 8.0 * Cx;
                                        Mx = -Pw * bL / 2.0 * Cy;
                                        CiY = (Mab + 0.5 * Mba) / (1 + 3 * data.elements[ei].EIy / (data.elements[ei].kyi * bL));
                                        CjY = 0.0;
                                        QiY = Qab - (CiY - CjY) / bL;
                                        QjY = Qba + (CiY - CjY) / bL;
                                    }
                                    else
                                    {
                                        //Start = Semi-Rigid, End = Semi-Rigid
                                        if (aIy == 1)
                                        {
                                            bT0 = 0;
                                        }
                                        else
                                        {
                                            bT0 = 2 * data.elements[ei].EIy / (data.elements[ei].kyi * bL);
                                        }

                                        if (bIy == 1)
                                        {
                                            bT1 = 0;
                                        }
                                        else
                                        {
                                            bT1 = 2 * data.elements[ei].EIy / (data.elements[ei].kyj * bL);
                                        }

                                        phai = 2 * bT0 + 1;
                                        phaj = 2 * bT1 + 1;
                                        Mab = Pw * bL * bL / 12.0 * Cx;
                                        Mba = Pw * bL * bL / 12.0 * Cx;
                                        Qab = Pw * bL / 2.0 * Cx;
                                        Qba = Pw * bL / 2.0 * Cx;
                                        // With Mab = Mba = -10 and two rigid ends, CiY = CjY = 10
                                        // because of the leading minus, and the shears stay at -6.
                                        CiY = -(phaj * Mab - bT1 * Mba) / (phaj * phai - bT1 * bT0);
                                        CjY = -(phai * Mba - bT0 * Mab) / (phai * phaj - bT0 * bT1);
                                        QiY = Qab + (CiY - CjY) / bL;
                                        QjY = Qba - (CiY - CjY) / bL;
                                        M0Y = Pw * bL * bL / 8.0 * Cx;
                                        Mx = -Pw * bL / 2.0 * Cy;
                                    }

                                    //Zaxis
                                    Pw *= -1;

                                    // After the second flip the Z chain sees +Pz. For Pz = 2 and
                                    // the same numbers, the pinned branch gives QiZ = 6, M0Z = 15
                                    // and Mx = -8, which replaces the Y-chain Mx.
                                    if (aIz == 0.0 && bIz == 0.0)
                                    {
                                        //both end of a member = Pinned
                                        CiZ = 0.0;
                                        CjZ = 0.0;
                                        QiZ = Pw * bL / 2.0 * Cx;
                                        QjZ = Pw * bL / 2.0 * Cx;
                                        M0Z = Pw * bL * bL / 8.0 * Cx;
                                        Mx = -Pw * bL / 2.0 * Cy;
                                    }
                                    else if (aIz == 1.0 && bIz == 1.0)
                                    {
                                        //both end of a member = Fixed
                                        CiZ = Pw * bL * bL / 12.0 * Cx;
                                        CjZ = Pw * bL * bL / 12.0 * Cx;
                                        QiZ = Pw * bL / 2.0 * Cx;
                                        QjZ = Pw * bL / 2.0 * Cx;
                                        M0Z = -Pw * bL * bL / 8.0 * Cx;
                                        Mx = -Pw * bL / 2.0 * Cy;
                                    }
                                    else if (aIz == 0.0 && bIz == 1.0)
                                    {
                                        //Start = pin-joint, End = Rigid
                                        CiZ = 0.0;
                                        CjZ = Pw * bL * bL / 8.0 * Cx;
                                        QiZ = 3 * Pw * bL / 8.0 * Cx;
                                        QjZ = 5 * Pw * bL / 8.0 * Cx;
                                        M0Z = -9 * Pw * bL * bL / 128.0 * Cx;
                                        Mx = -Pw * bL / 2.0 * Cy;
                                    }
                                    else if (aIz == 1.0 && bIz == 0.0)
                                    {
                                        //Start = Rigid, End = Pin-joint
                                        CiZ = Pw * bL * bL / 8.0 * Cx;
                                        CjZ = 0.0;
                                        QiZ = 5 * Pw * bL / 8.0 * Cx;
                                        QjZ = 3 * Pw * bL / 8.0 * Cx;
                                        M0Z = -9 * Pw * bL * bL / 128.0 * Cx;
                                        Mx = -Pw * bL / 2.0 * Cy;
                                    }
                                    else if (aIz == 0.0 && bIz != 0.0)
                                    {
                                        //Start = Pin-joint, End = Semi-Rigid
                                        Mab = Pw * bL * bL / 12.0 * Cx;
                                        Mba = Pw * bL * bL / 12.0 * Cx;
                                        Qab = Pw * bL / 2.0 * Cx;
                                        Qba = Pw * bL / 2.0 * Cx;
                                        M0Y = -Pw * bL * bL / 8.0 * Cx;
                                        Mx = -Pw * bL / 2.0 * Cy;
                                        CiZ = 0.0;
                                        // With Pw = 2, bL = 10 and Cx = 0.6, Mab = 10 and the
                                        // numerator is 15. A ratio 3·EIz/(kzj·bL) of 0.5 gives CjZ
                                        // = 10, so QiZ = 6 + 1 = 7 and QjZ = 5.
                                        CjZ = (Mba + 0.5 * Mab) / (1 + 3 * data.elements[ei].EIz / (data.elements[ei].kzj * bL));
                                        QiZ = Qab - (CiZ - CjZ) / bL;
                                        QjZ = Qba + (CiZ - CjZ) / bL;
                                    }
                                    else if (aIz != 0.0 && bIz == 0.0)
                                    {
                                        //Start = Semi-Rigid, End = Pin-joint
                                        Mab = Pw * bL * bL / 12.0 * Cx;
                                        Mba = Pw * bL * bL / 12.0 * Cx;
                                        Qab = Pw * bL / 2.0 * Cx;
                                        Qba = Pw * bL / 2.0 * Cx;
                                        M0Z = -Pw * bL * bL / 8.0 * Cx;
                                        Mx = -Pw * bL / 2.0 * Cy;
                                        CiZ = (Mab + 0.5 * Mba) / (1 + 3 * data.elements[ei].EIz / (data.elements[ei].kzi * bL));
                                        CjZ = 0.0;
                                        QiZ = Qab - (CiZ - CjZ) / bL;
                                        QjZ = Qba + (CiZ - CjZ) / bL;
                                    }
                                    else
                                    {
                                        //Start = Semi-Rigid, End = Semi-Rigid
                                        if (aIz == 1)
                                        {
                                            bT0 = 0;
                                        }
                                        else
                                        {
                                            bT0 = 2 * data.elements[ei].EIz / (data.elements[ei].kzi * bL);
                                        }

                                        if (bIz == 1)
                                        {
                                            bT1 = 0;
                                        }
                                        else
                                        {
                                            bT1 = 2 * data.elements[ei].EIz / (data.elements[ei].kzj * bL);
                                        }

                                        phai = 2 * bT0 + 1;
                                        phaj = 2 * bT1 + 1;
                                        Mab = Pw * bL * bL / 12.0 * Cx;
                                        Mba = Pw * bL * bL / 12.0 * Cx;
                                        Qab = Pw * bL / 2.0 * Cx;
                                        Qba = Pw * bL / 2.0 * Cx;
                                        M0Z = -Pw * bL * bL / 8.0 * Cx;
                                        Mx = -Pw * bL / 2.0 * Cy;
                                        // With Mab = Mba = 10 and bT0 = bT1 = 0.5, the denominator
                                        // is 3.75 and CiZ = CjZ = (20 - 5)/3.75 = 4.
                                        CiZ = (phaj * Mab - bT1 * Mba) / (phaj * phai - bT1 * bT0);
                                        CjZ = (phai * Mba - bT0 * Mab) / (phai * phaj - bT0 * bT1);
                                        QiZ = Qab - (CiZ - CjZ) / bL;
                                        QjZ = Qba + (CiZ - CjZ) / bL;
                                    }

                                    // Unrotated: one Z-set record with axis code 1. Entry 0 of
                                    // both force vectors holds -Mx, so with Mx = -8 from the
                                    // example the vectors carry +8, while the record's scalar Mx
                                    // arguments carry -8.
                                    if (data.elements[ei].RotateAxis == 0)
                                    {
                                        CMQ_FFyi[0, 0] = -Mx;
                                        CMQ_FFyi[1, 0] = QiZ;
                                        CMQ_FFyi[2, 0] = 0.0;
                                        Aix = (data.Tcompo[ei].Trans() * CMQ_FFyi);
                                        CMQ_FMzi[0, 0] = 0.0;
                                        CMQ_FMzi[1, 0] = 0.0;
                                        CMQ_FMzi[2, 0] = CiZ;
                                        Vix = (data.Tcompo[ei].Trans() * CMQ_FMzi);
                                        CMQ_FFyj[0, 0] = -Mx;
                                        CMQ_FFyj[1, 0] = QjZ;
                                        CMQ_FFyj[2, 0] = 0.0;
                                        Ajx = (data.Tcompo[ei].Trans() * CMQ_FFyj);
                                        CMQ_FMzj[0, 0] = 0.0;
                                        CMQ_FMzj[1, 0] = 0.0;
                                        CMQ_FMzj[2, 0] = CjZ;
                                        Vjx = (data.Tcompo[ei].Trans() * CMQ_FMzj);
                                        CMQload.Add(new FEM_CMQ(ei + 1, 1, CiZ, M0Z, QiZ, Mx, Aix[0, 0], Aix[1, 0], Aix[2, 0], Vix[0, 0], Vix[1, 0], Vix[2, 0], CjZ, QjZ, Mx, Ajx[0, 0], Ajx[1, 0], Ajx[2, 0], Vjx[0, 0], Vjx[1, 0], Vjx[2, 0]));
                                    }
                                    else
                                    {
                                        // Rotated sloped member under Pz: the Y set with sin(Ra)
                                        // goes first, then the Z set with cos(Ra), each in its own
                                        // record. Entry 0 of the first record's force vectors
                                        // again holds -Mx.
                                        double Ra = (data.elements[ei].RotateAxis * Math.PI / 180);
                                        CMQ_FFyi[0, 0] = -Mx;
                                        CMQ_FFyi[1, 0] = 0.0;
                                        CMQ_FFyi[2, 0] = QiY * Math.Sin(Ra);
                                        Aix = (data.Tcompo[ei].Trans() * CMQ_FFyi);
                                        CMQ_FMzi[0, 0] = 0.0;
                                        CMQ_FMzi[1, 0] = CiY * Math.Sin(Ra);
                                        CMQ_FMzi[2, 0] = 0.0;
                                        Vix = (data.Tcompo[ei].Trans() * CMQ_FMzi);
                                        CMQ_FFzi[0, 0] = -Mx;
                                        CMQ_FFzi[1, 0] = 0.0;
                                        CMQ_FFzi[2, 0] = QjY * Math.Sin(Ra);
                                        Tix = (data.Tcompo[ei].Trans() * CMQ_FFzi);
                                        CMQ_FMyi[0, 0] = 0.0;
                                        CMQ_FMyi[1, 0] = CjY * Math.Sin(Ra);
                                        CMQ_FMyi[2, 0] = 0.0;
                                        Tjx = (data.Tcompo[ei].Trans() * CMQ_FMyi);
                                        // First record: axis code 2, Y-set values times sin(Ra),
                                        // with the unnegated Mx in both scalar Mx positions.
                                        CMQload.Add(new FEM_CMQ(ei + 1, 2, CiY * Math.Sin(Ra), M0Y * Math.Sin(Ra), QiY * Math.Sin(Ra), Mx, Aix[0, 0], Aix[1, 0], Aix[2, 0], Vix[0, 0], Vix[1, 0], Vix[2, 0], CjY * Math.Sin(Ra), QjY * Math.Sin(Ra), Mx, Tix[0, 0], Tix[1, 0], Tix[2, 0], Tjx[0, 0], Tjx[1, 0], Tjx[2, 0]));

                                        //Z-axis
                                        Mx = 0.0;
                                        // Mx has been reset to 0, so the Z-set record's force
                                        // vectors have 0 in entry 0 and carry only the
                                        // cos(Ra)-scaled shear in entry 1.
                                        CMQ_FFyj[0, 0] = 0.0;
                                        CMQ_FFyj[1, 0] = QiZ * Math.Cos(Ra);
                                        CMQ_FFyj[2, 0] = 0.0;
                                        Ajx = (data.Tcompo[ei].Trans() * CMQ_FFyj);
                                        CMQ_FMzj[0, 0] = 0.0;
                                        CMQ_FMzj[1, 0] = 0.0;
                                        CMQ_FMzj[2, 0] = CiZ * Math.Cos(Ra);
                                        Vjx = (data.Tcompo[ei].Trans() * CMQ_FMzj);
                                        CMQ_FFzj[0, 0] = 0.0;
                                        CMQ_FFzj[1, 0] = QjZ * Math.Cos(Ra);
                                        CMQ_FFzj[2, 0] = 0.0;
                                        CMQ_FMxi = (data.Tcompo[ei].Trans() * CMQ_FFzj);
                                        CMQ_FMyj[0, 0] = 0.0;
                                        CMQ_FMyj[1, 0] = 0.0;
                                        CMQ_FMyj[2, 0] = CjZ * Math.Cos(Ra);
                                        CMQ_FMxj = (data.Tcompo[ei].Trans() * CMQ_FMyj);
                                        CMQload.Add(new FEM_CMQ(ei + 1, 1, CiZ * Math.Cos(Ra), M0Z * Math.Cos(Ra), QiZ * Math.Cos(Ra), Mx, Ajx[0, 0], Ajx[1, 0], Ajx[2, 0], Vjx[0, 0], Vjx[1, 0], Vjx[2, 0], CjZ * Math.Cos(Ra), QjZ * Math.Cos(Ra), Mx, CMQ_FMxi[0, 0], CMQ_FMxi[1, 0], CMQ_FMxi[2, 0], CMQ_FMxj[0, 0], CMQ_FMxj[1, 0], CMQ_FMxj[2, 0]));
                                    }
                                }
                            }

                            // The Pxz block uses the GravityVector.Z component. Pw takes Pxz, and
                            // this block never flips its sign, whether the member runs up or down.
                            if (Pxz != 0)
                            {
                                Lxy = Math.Sqrt(GeVx * GeVx + GeVy * GeVy) * dimension;
                                // Ch is the plan projection over bL and Cv the signed vertical
                                // rise over bL. For GeVx = 3, GeVy = 0, GeVz = 4, dimension 1 and
                                // an ln of length 5, Ch = 0.6 and Cv = 0.8; a member running
                                // downward gives a negative Cv. Both are computed before the
                                // vertical test but only read in the sloped branch.
                                Ch = Lxy / bL;
                                Cv = GeVz * dimension / bL;
                                Pw = Pxz;

                                //just vertical member
                                if (Math.Abs(GeVx) < tol && Math.Abs(GeVy) < tol)
                                {
                                    // Vertical member: only Mx is produced, Pw·bL/2, which is 6
                                    // for Pxz = 2 and bL = 6. There are no end moments, shears or
                                    // span moment.
                                    Mx = Pw * bL / 2.0;
                                    CMQ_FFyi[0, 0] = Mx;
                                    CMQ_FFyi[1, 0] = 0.0;
                                    CMQ_FFyi[2, 0] = 0.0;
                                    Aix = (data.Tcompo[ei].Trans() * CMQ_FFyi);
                                    CMQ_FMzi[0, 0] = 0.0;
                                    CMQ_FMzi[1, 0] = 0.0;
                                    CMQ_FMzi[2, 0] = 0.0;
                                    Vix = (data.Tcompo[ei].Trans() * CMQ_FMzi);
                                    // This is one record with axis code 2. All bending values are
                                    // 0, and the same I-end triples from Aix and Vix fill both the
                                    // I-end and the J-end slots.
                                    CMQload.Add(new FEM_CMQ(ei + 1, 2, 0.0, 0.0, 0.0, Mx, Aix[0, 0], Aix[1, 0], Aix[2, 0], Vix[0, 0], Vix[1, 0], Vix[2, 0], 0.0, 0.0, Mx, Aix[0, 0], Aix[1, 0], Aix[2, 0], Vix[0, 0], Vix[1, 0], Vix[2, 0]));
                                }
                                //member with slopes
                                else
                                {
                                    // Sloped member: the Y chain takes Ch times the bending
                                    // formulas, and Mx takes Pw·bL/2 times Cv. The fixed and
                                    // propped branches give negative end moments, and M0Y is
                                    // positive.
                                    if (aIy == 0.0 && bIy == 0.0)
                                    {
                                        //both end of a member = Pinned
                                        CiY = 0.0;
                                        CjY = 0.0;
                                        // With Pxz = 2, bL = 5, Ch = 0.6 and Cv = 0.8, QiY = QjY =
                                        // 3, M0Y = 2·25/8·0.6 = 3.75 and Mx = 4.
                                        QiY = Pw * bL / 2.0 * Ch;
                                        QjY = Pw * bL / 2.0 * Ch;
                                        M0Y = Pw * bL * bL / 8.0 * Ch;
                                        Mx = Pw * bL / 2.0 * Cv;
                                    }
                                    else if (aIy == 1.0 && bIy == 1.0)
                                    {
                                        //both end of a member = Fixed
                                        CiY = -Pw * bL * bL / 12.0 * Ch;
                                        // With the same numbers, the fixed branch gives CiY = CjY
                                        // = -2·25/12·0.6 = -2.5.
                                        CjY = -Pw * bL * bL / 12.0 * Ch;
                                        QiY = Pw * bL / 2.0 * Ch;
                                        QjY = Pw * bL / 2.0 * Ch;
                                        M0Y = Pw * bL * bL / 8.0 * Ch;
                                        Mx = Pw * bL / 2.0 * Cv;
                                    }
                                    else if (aIy == 0.0 && bIy == 1.0)
                                    {
                                        //Start = pin-joint, End = Rigid
                                        CiY = 0.0;
                                        CjY = -Pw * bL * bL / 8.0 * Ch;
                                        QiY = 3 * Pw * bL / 8.0 * Ch;
                                        QjY = 5 * Pw * bL / 8.0 * Ch;
                                        M0Y = 9 * Pw * bL * bL / 128.0 * Ch;
                                        Mx = Pw * bL / 2.0 * Cv;
                                    }
                                    else if (aIy == 1.0 && bIy == 0.0)
                                    {
                                        //Start = Rigid, End = Pin-joint
                                        CiY = -Pw * bL * bL / 8.0 * Ch;
                                        CjY = 0.0;
                                        QiY = 5 * Pw * bL / 8.0 * Ch;
                                        QjY = 3 * Pw * bL / 8.0 * Ch;
                                        M0Y = 9 * Pw * bL * bL / 128.0 * Ch;
                                        Mx = Pw * bL / 2.0 * Cv;
                                    }
                                    else if (aIy == 0.0 && bIy != 0.0)
                                    {
                                        //Start = Pin-joint, End = Semi-Rigid
                                        Mab = Pw * bL * bL / 12.0 * Ch;
                                        Mba = Pw * bL * bL / 12.0 * Ch;
                                        Qab = Pw * bL / 2.0 * Ch;
                                        Qba = Pw * bL / 2.0 * Ch;
                                        M0Y = Pw * bL * bL / 8.0 * Ch;
                                        Mx = Pw * bL / 2.0 * Cv;
                                        CiY = 0.0;
                                        // Mab and Mba enter positive here, so CjY carries the sign
                                        // of Pxz·Ch. With Mab = 2.5 and a very stiff kyj, CjY =
                                        // 3.75, QiY = 3 + 0.75 = 3.75 and QjY = 2.25.
                                        CjY = (Mba + 0.5 * Mab) / (1 + 3 * data.elements[ei].EIy / (data.elements[ei].kyj * bL));
                                        QiY = Qab - (CiY - CjY) / bL;
                                        QjY = Qba + (CiY - CjY) / bL;
                                    }
                                    else if (aIy != 0.0 && bIy == 0.0)
                                    {
                                        //Start = Semi-Rigid, End = Pin-joint
                                        Mab = Pw * bL * bL / 12.0 * Ch;
                                        Mba = Pw * bL * bL / 12.0 * Ch;
                                        Qab = Pw * bL / 2.0 * Ch;
                                        Qba = Pw * bL / 2.0 * Ch;
                                        M0Y = Pw * bL * bL / 8.0 * Ch;
                                        Mx = Pw * bL / 2.0 * Cv;
                                        CiY = (Mab + 0.5 * Mba) / (1 + 3 * data.elements[ei].EIy / (data.elements[ei].kyi * bL));
                                        CjY = 0.0;
                                        QiY = Qab - (CiY - CjY) / bL;
                                        QjY = Qba + (CiY - CjY) / bL;
                                    }
                                    else
                                    {
                                        //Start = Semi-Rigid, End = Semi-Rigid
                                        if (aIy == 1)
                                        {
                                            bT0 = 0;
                                        }
                                        else
                                        {
                                            bT0 = 2 * data.elements[ei].EIy / (data.elements[ei].kyi * bL);
                                        }

                                        if (bIy == 1)
                                        {
                                            bT1 = 0;
                                        }
                                        else
                                        {
                                            bT1 = 2 * data.elements[ei].EIy / (data.elements[ei].kyj * bL);
                                        }

                                        phai = 2 * bT0 + 1;
                                        phaj = 2 * bT1 + 1;
                                        Mab = Pw * bL * bL / 12.0 * Ch;
                                        Mba = Pw * bL * bL / 12.0 * Ch;
                                        Qab = Pw * bL / 2.0 * Ch;
                                        Qba = Pw * bL / 2.0 * Ch;
                                        // With Mab = Mba = 2.5 and two rigid ends, CiY = CjY =
                                        // -2.5 and the shears stay at 3.
                                        CiY = -(phaj * Mab - bT1 * Mba) / (phaj * phai - bT1 * bT0);
                                        CjY = -(phai * Mba - bT0 * Mab) / (phai * phaj - bT0 * bT1);
                                        QiY = Qab + (CiY - CjY) / bL;
                                        QjY = Qba - (CiY - CjY) / bL;
                                        M0Y = Pw * bL * bL / 8.0 * Ch;
                                        Mx = Pw * bL / 2.0 * Cv;
                                    }

                                    // This Z chain uses the same Pw and Ch. Each branch sets Mx to
                                    // -Pw·bL/2·Cv, replacing the Y-chain value, so with the
                                    // example numbers Mx ends at -4. Its end moments are positive
                                    // and M0Z negative for positive Pw.
                                    if (aIz == 0.0 && bIz == 0.0)
                                    {
                                        //both end of a member = Pinned
                                        CiZ = 0.0;
                                        CjZ = 0.0;
                                        QiZ = Pw * bL / 2.0 * Ch;
                                        QjZ = Pw * bL / 2.0 * Ch;
                                        M0Z = -Pw * bL * bL / 8.0 * Ch;
                                        Mx = -Pw * bL / 2.0 * Cv;
                                    }
                                    else if (aIz == 1.0 && bIz == 1.0)
                                    {
                                        //both end of a member = Fixed
                                        CiZ = Pw * bL * bL / 12.0 * Ch;
                                        CjZ = Pw * bL * bL / 12.0 * Ch;
                                        QiZ = Pw * bL / 2.0 * Ch;
                                        QjZ = Pw * bL / 2.0 * Ch;
                                        M0Z = -Pw * bL * bL / 8.0 * Ch;
                                        Mx = -Pw * bL / 2.0 * Cv;
                                    }
                                    else if (aIz == 0.0 && bIz == 1.0)
                                    {
                                        //Start = pin-joint, End = Rigid
                                        CiZ = 0.0;
                                        CjZ = Pw * bL * bL / 8.0 * Ch;
                                        QiZ = 3 * Pw * bL / 8.0 * Ch;
                                        QjZ = 5 * Pw * bL / 8.0 * Ch;
                                        M0Z = -9 * Pw * bL * bL / 128.0 * Ch;
                                        Mx = -Pw * bL / 2.0 * Cv;
                                    }
                                    else if (aIz == 1.0 && bIz == 0.0)
                                    {
                                        //Start = Rigid, End = Pin-joint
                                        CiZ = Pw * bL * bL / 8.0 * Ch;
                                        CjZ = 0.0;
                                        QiZ = 5 * Pw * bL / 8.0 * Ch;
                                        QjZ = 3 * Pw * bL / 8.0 * Ch;
                                        M0Z = -9 * Pw * bL * bL / 128.0 * Ch;
                                        Mx = -Pw * bL / 2.0 * Cv;
                                    }
                                    else if (aIz == 0.0 && bIz != 0.0)
                                    {
                                        //Start = Pin-joint, End = Semi-Rigid
                                        Mab = Pw * bL * bL / 12.0 * Ch;
                                        Mba = Pw * bL * bL / 12.0 * Ch;
                                        Qab = Pw * bL / 2.0 * Ch;
                                        Qba = Pw * bL / 2.0 * Ch;
                                        M0Y = -Pw * bL * bL / 8.0 * Ch;
                                        Mx = -Pw * bL / 2.0 * Cv;
                                        CiZ = 0.0;
                                        // With Mab = 2.5 and a ratio 3·EIz/(kzj·bL) of 1, CjZ =
                                        // 3.75/2 = 1.875. Then QiZ = 3 + 0.375 = 3.375 and QjZ =
                                        // 2.625.
                                        CjZ = (Mba + 0.5 * Mab) / (1 + 3 * data.elements[ei].EIz / (data.elements[ei].kzj * bL));
                                        QiZ = Qab - (CiZ - CjZ) / bL;
                                        QjZ = Qba + (CiZ - CjZ) / bL;
                                    }
                                    else if (aIz != 0.0 && bIz == 0.0)
                                    {
                                        //Start = Semi-Rigid, End = Pin-joint
                                        Mab = Pw * bL * bL / 12.0 * Ch;
                                        Mba = Pw * bL * bL / 12.0 * Ch;
                                        Qab = Pw * bL / 2.0 * Ch;
                                        Qba = Pw * bL / 2.0 * Ch;
                                        M0Z = -Pw * bL * bL / 8.0 * Ch;
                                        Mx = -Pw * bL / 2.0 * Cv;
                                        CiZ = (Mab + 0.5 * Mba) / (1 + 3 * data.elements[ei].EIz / (data.elements[ei].kzi * bL));
                                        CjZ = 0.0;
                                        QiZ = Qab - (CiZ - CjZ) / bL;
                                        QjZ = Qba + (CiZ - CjZ) / bL;
                                    }
                                    else
                                    {
                                        //Start = Semi-Rigid, End = Semi-Rigid
                                        if (aIz == 1)
                                        {
                                            bT0 = 0;
                                        }
                                        else
                                        {
                                            bT0 = 2 * data.elements[ei].EIz / (data.elements[ei].kzi * bL);
                                        }

                                        if (bIz == 1)
                                        {
                                            bT1 = 0;
                                        }
                                        else
                                        {
                                            bT1 = 2 * data.elements[ei].EIz / (data.elements[ei].kzj * bL);
                                        }

                                        phai = 2 * bT0 + 1;
                                        phaj = 2 * bT1 + 1;
                                        Mab = Pw * bL * bL / 12.0 * Ch;
                                        Mba = Pw * bL * bL / 12.0 * Ch;
                                        Qab = Pw * bL / 2.0 * Ch;
                                        Qba = Pw * bL / 2.0 * Ch;
                                        // With Mab = Mba = 2.5, bT0 = 0.5 and bT1 = 0, the
                                        // denominator is 2. So CiZ = 1.25 and CjZ = (5 - 1.25)/2 =
                                        // 1.875, which gives QiZ = 3.125 and QjZ = 2.875.
                                        CiZ = (phaj * Mab - bT1 * Mba) / (phaj * phai - bT1 * bT0);
                                        CjZ = (phai * Mba - bT0 * Mab) / (phai * phaj - bT0 * bT1);
                                        QiZ = Qab - (CiZ - CjZ) / bL;
                                        QjZ = Qba + (CiZ - CjZ) / bL;
                                        M0Z = -Pw * bL * bL / 8.0 * Ch;
                                        Mx = -Pw * bL / 2.0 * Cv;
                                    }

                                    // Unrotated record: Y-set values with axis code 2, shear in
                                    // entry 2 and moment in entry 1, and the Z-chain Mx in entry 0
                                    // of both force vectors.
                                    if (data.elements[ei].RotateAxis == 0)
                                    {
                                        CMQ_FFyi[0, 0] = Mx;
                                        CMQ_FFyi[1, 0] = 0.0;
                                        CMQ_FFyi[2, 0] = QiY;
                                        Aix = (data.Tcompo[ei].Trans() * CMQ_FFyi);
                                        CMQ_FMzi[0, 0] = 0.0;
                                        CMQ_FMzi[1, 0] = CiY;
                                        CMQ_FMzi[2, 0] = 0.0;
                                        Vix = (data.Tcompo[ei].Trans() * CMQ_FMzi);
                                        CMQ_FFyj[0, 0] = Mx;
                                        CMQ_FFyj[1, 0] = 0.0;
                                        CMQ_FFyj[2, 0] = QjY;
                                        Ajx = (data.Tcompo[ei].Trans() * CMQ_FFyj);
                                        CMQ_FMzj[0, 0] = 0.0;
                                        CMQ_FMzj[1, 0] = CjY;
                                        CMQ_FMzj[2, 0] = 0.0;
                                        Vjx = (data.Tcompo[ei].Trans() * CMQ_FMzj);
                                        CMQload.Add(new FEM_CMQ(ei + 1, 2, CiY, M0Y, QiY, Mx, Aix[0, 0], Aix[1, 0], Aix[2, 0], Vix[0, 0], Vix[1, 0], Vix[2, 0], CjY, QjY, Mx, Ajx[0, 0], Ajx[1, 0], Ajx[2, 0], Vjx[0, 0], Vjx[1, 0], Vjx[2, 0]));
                                    }
                                    else
                                    {
                                        // Rotated: the Y set with cos(Ra) and axis code 2 goes
                                        // first, then the Z set with sin(Ra) and axis code 1, the
                                        // same order and factors as the vertical Py case.
                                        double Ra = (data.elements[ei].RotateAxis * Math.PI / 180);
                                        CMQ_FFyi[0, 0] = Mx;
                                        CMQ_FFyi[1, 0] = 0.0;
                                        CMQ_FFyi[2, 0] = QiY * Math.Cos(Ra);
                                        Aix = (data.Tcompo[ei].Trans() * CMQ_FFyi);
                                        CMQ_FMzi[0, 0] = 0.0;
                                        CMQ_FMzi[1, 0] = CiY * Math.Cos(Ra);
                                        CMQ_FMzi[2, 0] = 0.0;
                                        Vix = (data.Tcompo[ei].Trans() * CMQ_FMzi);
                                        CMQ_FFzi[0, 0] = Mx;
                                        CMQ_FFzi[1, 0] = 0.0;
                                        CMQ_FFzi[2, 0] = QjY * Math.Cos(Ra);
                                        Tix = (data.Tcompo[ei].Trans() * CMQ_FFzi);
                                        CMQ_FMyi[0, 0] = 0.0;
                                        CMQ_FMyi[1, 0] = CjY * Math.Cos(Ra);
                                        CMQ_FMyi[2, 0] = 0.0;
                                        Tjx = (data.Tcompo[ei].Trans() * CMQ_FMyi);
                                        CMQload.Add(new FEM_CMQ(ei + 1, 2, CiY * Math.Cos(Ra), M0Y * Math.Cos(Ra), QiY * Math.Cos(Ra), Mx, Aix[0, 0], Aix[1, 0], Aix[2, 0], Vix[0, 0], Vix[1, 0], Vix[2, 0], CjY * Math.Cos(Ra), QjY * Math.Cos(Ra), Mx, Tix[0, 0], Tix[1, 0], Tix[2, 0], Tjx[0, 0], Tjx[1, 0], Tjx[2, 0]));

                                        //Z-axis
                                        Mx = 0.0;
                                        // Mx has been reset to 0 for the Z-set record, so only its
                                        // first record carries the Cv-based Mx.
                                        CMQ_FFyj[0, 0] = 0.0;
                                        CMQ_FFyj[1, 0] = QiZ * Math.Sin(Ra);
                                        CMQ_FFyj[2, 0] = 0.0;
                                        Ajx = (data.Tcompo[ei].Trans() * CMQ_FFyj);
                                        CMQ_FMzj[0, 0] = 0.0;
                                        CMQ_FMzj[1, 0] = 0.0;
                                        CMQ_FMzj[2, 0] = CiZ * Math.Sin(Ra);
                                        Vjx = (data.Tcompo[ei].Trans() * CMQ_FMzj);
                                        CMQ_FFzj[0, 0] = 0.0;
                                        CMQ_FFzj[1, 0] = QjZ * Math.Sin(Ra);
                                        CMQ_FFzj[2, 0] = 0.0;
                                        CMQ_FMxi = (data.Tcompo[ei].Trans() * CMQ_FFzj);
                                        CMQ_FMyj[0, 0] = 0.0;
                                        CMQ_FMyj[1, 0] = 0.0;
                                        CMQ_FMyj[2, 0] = CjZ * Math.Sin(Ra);
                                        CMQ_FMxj = (data.Tcompo[ei].Trans() * CMQ_FMyj);
                                        // This is the last record a gravity load can add for an
                                        // element. Together with the Py and Pz blocks, one element
                                        // can add up to six records per gravity load and matching
                                        // case.
                                        CMQload.Add(new FEM_CMQ(ei + 1, 1, CiZ * Math.Sin(Ra), M0Z * Math.Sin(Ra), QiZ * Math.Sin(Ra), Mx, Ajx[0, 0], Ajx[1, 0], Ajx[2, 0], Vjx[0, 0], Vjx[1, 0], Vjx[2, 0], CjZ * Math.Sin(Ra), QjZ * Math.Sin(Ra), Mx, CMQ_FMxi[0, 0], CMQ_FMxi[1, 0], CMQ_FMxi[2, 0], CMQ_FMxj[0, 0], CMQ_FMxj[1, 0], CMQ_FMxj[2, 0]));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            #endregion

            #region Uniform Loads //===============================================================================================================

            // Uniform loads: each Uload entry names one element through LineNumber and carries its
            // own direction code dir. As with gravity loads, the entry is applied once for each
            // matching position in LoadCaseList, scaled by that position's factor.
            for (i = 0; i < data.Uload.Count; i++)
            {
                for (j = 0; j < LoadCaseList.Count; j++)
                {
                    // LineNumber is 1-based, and an entry with LineNumber 0 is skipped entirely.
                    if (data.Uload[i].LoadCase == LoadCaseList[j] && data.Uload[i].LineNumber != 0)
                    {
                        // eI is the 0-based element index and is used for joints, stiffness, nodes
                        // and Tcompo. The record itself stores LineNumber unchanged.
                        int eI = data.Uload[i].LineNumber - 1;
                        aIy = data.elements[eI].JointYI;
                        bIy = data.elements[eI].JointYJ;
                        aIz = data.elements[eI].JointZI;
                        bIz = data.elements[eI].JointZJ;

                        //Element Length
                        bL = data.Uload[i].Ln.Length * dimension;
                        // Here bL comes from the load's own Ln line, not from the element's ln as
                        // in the gravity loop. Pw is the load value times the case factor, so a
                        // value of 5 with factor 1.2 gives 6.
                        Pw = data.Uload[i].Value * LoadCaseParamterList[j];
                        // The element direction is taken from its node coordinates without
                        // scaling, and is used for the vertical test and the plan cosines as in
                        // the gravity loop.
                        double UeVx = data.nodes[data.elements[eI].J].X - data.nodes[data.elements[eI].I].X;
                        double UeVy = data.nodes[data.elements[eI].J].Y - data.nodes[data.elements[eI].I].Y;
                        double UeVz = data.nodes[data.elements[eI].J].Z - data.nodes[data.elements[eI].I].Z;

                        // This is the same per-load reset as the gravity loop; the Z-set values
                        // are again not included.
                        CiY = 0.0;
                        M0Y = 0.0;
                        QiY = 0.0;
                        Mx = 0.0;
                        CjY = 0.0;
                        QjY = 0.0;
                        Mxj = 0.0;
                        Mab = 0.0;
                        Mba = 0.0;
                        Qab = 0.0;
                        Qba = 0.0;
                        bT0 = 0.0;
                        bT1 = 0.0;
                        phai = 0.0;
                        phaj = 0.0;

                        // dir selects the formulas. 1 and 2 apply Pw directly to one bending
                        // plane, 3 and 4 repeat the Py and Pz gravity blocks, and 5 repeats the
                        // Pxz block. A dir outside 1 to 5 matches no branch and adds nothing.
                        if (data.Uload[i].dir == 1)
                        {
                            if (aIz == 0.0 && bIz == 0.0)
                            {
                                //both end of a member = Pinned
                                CiY = 0.0;
                                CjY = 0.0;
                                // dir 1 reads the Z flags with EIz, kzi and kzj but stores into
                                // the Y-set variables, using the Z-set sign pattern. For Pw = 6
                                // and bL = 2, QiY = QjY = 6 and M0Y = -3.
                                QiY = Pw * bL / 2.0;
                                QjY = Pw * bL / 2.0;
                                M0Y = -Pw * bL * bL / 8.0;
                            }
                            else if (aIz == 1.0 && bIz == 1.0)
                            {
                                //both end of a member = Fixed
                                CiY = Pw * bL * bL / 12.0;
                                // With Pw = 6 and bL = 2, the fixed branch gives CiY = CjY = 2.
                                CjY = Pw * bL * bL / 12.0;
                                QiY = Pw * bL / 2.0;
                                QjY = Pw * bL / 2.0;
                                M0Y = -Pw * bL * bL / 8.0;
                            }
                            else if (aIz == 0.0 && bIz == 1.0)
                            {
                                //Start = pin-joint, End = Rigid
                                CiY = 0.0;
                                // Propped at J: CjY = 3, QiY = 4.5, QjY = 7.5 and M0Y = -9·24/128
                                // = -1.6875 for Pw = 6 and bL = 2.
                                CjY = Pw * bL * bL / 8.0;
                                QiY = 3 * Pw * bL / 8.0;
                                QjY = 5 * Pw * bL / 8.0;
                                M0Y = -9 * Pw * bL * bL / 128.0;
                            }
                            else if (aIz == 1.0 && bIz == 0.0)
                            {
                                //Start = Rigid, End = Pin-joint
                                CiY = Pw * bL * bL / 8.0;
                                CjY = 0.0;
                                QiY = 5 * Pw * bL / 8.0;
                                QjY = 3 * Pw * bL / 8.0;
                                M0Y = -9 * Pw * bL * bL / 128.0;
                            }
                            else if (aIz == 0.0 && bIz != 0.0)
                            {
                                //Start = Pin-joint, End = Semi-Rigid
                                Mab = Pw * bL * bL / 12.0;
                                Mba = Pw * bL * bL / 12.0;
                                Qab = Pw * bL / 2.0;
                                Qba = Pw * bL / 2.0;
                                M0Y = -Pw * bL * bL / 8.0;
                                CiY = 0.0;
                                // With Pw = 6 and bL = 2, Mab = 2 and the numerator is 3. A ratio
                                // 3·EIz/(kzj·bL) of 0.5 gives CjY = 2, so QiY = 6 - 1 = 5 and QjY
                                // = 7.
                                CjY = (Mba + 0.5 * Mab) / (1 + 3 * data.elements[eI].EIz / (data.elements[eI].kzj * bL));
                                QiY = Qab + (CiY - CjY) / bL;
                                QjY = Qba - (CiY - CjY) / bL;
                            }
                            else if (aIz != 0.0 && bIz == 0.0)
                            {
                                //Start = Semi-Rigid, End = Pin-joint
                                Mab = Pw * bL * bL / 12.0;
                                Mba = Pw * bL * bL / 12.0;
                                Qab = Pw * bL / 2.0;
                                Qba = Pw * bL / 2.0;
                                M0Y = -Pw * bL * bL / 8.0;
                                CiY = (Mab + 0.5 * Mba) / (1 + 3 * data.elements[eI].EIz / (data.elements[eI].kzi * bL));
                                CjY = 0.0;
                                QiY = Qab + (CiY - CjY) / bL;
                                QjY = Qba - (CiY - CjY) / bL;
                            }
                            else
                            {
                                //Start = Semi-Rigid, End = Semi-Rigid
                                if (aIz == 1)
                                {
                                    bT0 = 0;
                                }
                                else
                                {
                                    bT0 = 2 * data.elements[eI].EIz / (data.elements[eI].kzi * bL);
                                }

                                if (bIz == 1)
                                {
                                    bT1 = 0;
                                }
                                else
                                {
                                    bT1 = 2 * data.elements[eI].EIz / (data.elements[eI].kzj * bL);
                                }

                                phai = 2 * bT0 + 1;
                                phaj = 2 * bT1 + 1;
                                Mab = Pw * bL * bL / 12.0;
                                Mba = Pw * bL * bL / 12.0;
                                Qab = Pw * bL / 2.0;
                                Qba = Pw * bL / 2.0;
                                M0Y = -Pw * bL * bL / 8.0;
                                // With Mab = Mba = 2 and bT0 = bT1 = 0.5, CiY = CjY = (4 - 1)/3.75
                                // = 0.8, and the shears stay at 6.
                                CiY = (phaj * Mab - bT1 * Mba) / (phaj * phai - bT1 * bT0);
                                CjY = (phai * Mba - bT0 * Mab) / (phai * phaj - bT0 * bT1);
                                QiY = Qab - (CiY - CjY) / bL;
                                QjY = Qba + (CiY - CjY) / bL;
                            }

                            // The local layout for dir 1 puts the shear in entry 1 and the end
                            // moment in entry 2, with entry 0 left at 0, as in the Z-set records
                            // of the gravity loop.
                            CMQ_FFyi[0, 0] = 0.0;
                            CMQ_FFyi[1, 0] = QiY;
                            CMQ_FFyi[2, 0] = 0.0;
                            Aix = (data.Tcompo[eI].Trans() * CMQ_FFyi);
                            CMQ_FMzi[0, 0] = 0.0;
                            CMQ_FMzi[1, 0] = 0.0;
                            CMQ_FMzi[2, 0] = CiY;
                            Vix = (data.Tcompo[eI].Trans() * CMQ_FMzi);
                            CMQ_FFyj[0, 0] = 0.0;
                            CMQ_FFyj[1, 0] = QjY;
                            CMQ_FFyj[2, 0] = 0.0;
                            Ajx = (data.Tcompo[eI].Trans() * CMQ_FFyj);
                            CMQ_FMzj[0, 0] = 0.0;
                            CMQ_FMzj[1, 0] = 0.0;
                            CMQ_FMzj[2, 0] = CjY;
                            Vjx = (data.Tcompo[eI].Trans() * CMQ_FMzj);
                            // The record takes LineNumber as the element number and dir itself as
                            // the axis code, and both Mx positions are 0. dir 1 and dir 2 loads
                            // are not split by RotateAxis.
                            CMQload.Add(new FEM_CMQ(data.Uload[i].LineNumber, data.Uload[i].dir, CiY, M0Y, QiY, 0.0, Aix[0, 0], Aix[1, 0], Aix[2, 0], Vix[0, 0], Vix[1, 0], Vix[2, 0], CjY, QjY, 0.0, Ajx[0, 0], Ajx[1, 0], Ajx[2, 0], Vjx[0, 0], Vjx[1, 0], Vjx[2, 0]));
                        }
                        else if (data.Uload[i].dir == 2)
                        {
                            // dir 2 reads the Y flags with EIy, kyi and kyj and follows the
                            // vertical Y-chain signs: negative end moments and a positive M0Y.
                            if (aIy == 0.0 && bIy == 0.0)
                            {
                                //both end of a member = Pinned
                                CiY = 0.0;
                                CjY = 0.0;
                                QiY = Pw * bL / 2.0;
                                QjY = Pw * bL / 2.0;
                                M0Y = Pw * bL * bL / 8.0;
                            }
                            else if (aIy == 1.0 && bIy == 1.0)
                            {
                                //both end of a member = Fixed
                                CiY = -Pw * bL * bL / 12.0;
                                // With Pw = 6 and bL = 2, the fixed branch gives CiY = CjY = -2,
                                // and the pinned branch above gives M0Y = 3.
                                CjY = -Pw * bL * bL / 12.0;
                                QiY = Pw * bL / 2.0;
                                QjY = Pw * bL / 2.0;
                                M0Y = Pw * bL * bL / 8.0;
                            }
                            else if (aIy == 0.0 && bIy == 1.0)
                            {
                                //Start = pin-joint, End = Rigid
                                CiY = 0.0;
                                CjY = -Pw * bL * bL / 8.0;
                                QiY = 3 * Pw * bL / 8.0;
                                QjY = 5 * Pw * bL / 8.0;
                                M0Y = 9 * Pw * bL * bL / 128.0;
                            }
                            else if (aIy == 1.0 && bIy == 0.0)
                            {
                                //Start = Rigid, End = Pin-joint
                                CiY = -Pw * bL * bL / 8.0;
                                CjY = 0.0;
                                QiY = 5 * Pw * bL / 8.0;
                                QjY = 3 * Pw * bL / 8.0;
                                M0Y = 9 * Pw * bL * bL / 128.0;
                            }
                            else if (aIy == 0.0 && bIy != 0.0)
                            {
                                //Start = Pin-joint, End = Semi-Rigid
                                Mab = -Pw * bL * bL / 12.0;
                                Mba = -Pw * bL * bL / 12.0;
                                Qab = Pw * bL / 2.0;
                                Qba = Pw * bL / 2.0;
                                CiY = 0.0;
                                // With Pw = 6 and bL = 2, Mab = -2 and the numerator is -3. A
                                // ratio of 0.5 gives CjY = -2, so QiY = 6 - 1 = 5 and QjY = 7.
                                CjY = (Mba + 0.5 * Mab) / (1 + 3 * data.elements[eI].EIy / (data.elements[eI].kyj * bL));
                                QiY = Qab - (CiY - CjY) / bL;
                                QjY = Qba + (CiY - CjY) / bL;
                                M0Y = Pw * bL * bL / 8.0;
                            }
                            else if (aIy != 0.0 && bIy == 0.0)
                            {
                                //Start = Semi-Rigid, End = Pin-joint
                                Mab = -Pw * bL * bL / 12.0;
                                Mba = -Pw * bL * bL / 12.0;
                                Qab = Pw * bL / 2.0;
                                Qba = Pw * bL / 2.0;
                                CiY = (Mab + 0.5 * Mba) / (1 + 3 * data.elements[eI].EIy / (data.elements[eI].kyi * bL));
                                CjY = 0.0;
                                QiY = Qab - (CiY - CjY) / bL;
                                QjY = Qba + (CiY - CjY) / bL;
                                M0Y = Pw * bL * bL / 8.0;
                            }
                            else
                            {
                                //Start = Semi-Rigid, End = Semi-Rigid
                                if (aIy == 1)
                                {
                                    bT0 = 0;
                                }
                                else
                                {
                                    bT0 = 2 * data.elements[eI].EIy / (data.elements[eI].kyi * bL);
                                }

                                if (bIy == 1)
                                {
                                    bT1 = 0;
                                }
                                else
                                {
                                    bT1 = 2 * data.elements[eI].EIy / (data.elements[eI].kyj * bL);
                                }

                                phai = 2 * bT0 + 1;
                                phaj = 2 * bT1 + 1;
                                Mab = Pw * bL * bL / 12.0;
                                Mba = Pw * bL * bL / 12.0;
                                Qab = Pw * bL / 2.0;
                                Qba = Pw * bL / 2.0;
                                // With Mab = Mba = 2, bT0 = 0 and bT1 = 0.5, phai = 1, phaj = 2
                                // and the denominator is 2. So CiY = -(4 - 1)/2 = -1.5 and CjY =
                                // -(2 - 0)/2 = -1, which gives QiY = 5.75 and QjY = 6.25.
                                CiY = -(phaj * Mab - bT1 * Mba) / (phaj * phai - bT1 * bT0);
                                CjY = -(phai * Mba - bT0 * Mab) / (phai * phaj - bT0 * bT1);
                                QiY = Qab + (CiY - CjY) / bL;
                                QjY = Qba - (CiY - CjY) / bL;
                                M0Y = Pw * bL * bL / 8.0;
                            }

                            // The local layout for dir 2 puts the shear in entry 2 and the end
                            // moment in entry 1, matching the Y-set records of the gravity loop.
                            CMQ_FFyi[0, 0] = 0.0;
                            CMQ_FFyi[1, 0] = 0.0;
                            CMQ_FFyi[2, 0] = QiY;
                            Aix = (data.Tcompo[eI].Trans() * CMQ_FFyi);
                            CMQ_FMzi[0, 0] = 0.0;
                            CMQ_FMzi[1, 0] = CiY;
                            CMQ_FMzi[2, 0] = 0.0;
                            Vix = (data.Tcompo[eI].Trans() * CMQ_FMzi);
                            CMQ_FFyj[0, 0] = 0.0;
                            CMQ_FFyj[1, 0] = 0.0;
                            CMQ_FFyj[2, 0] = QjY;
                            Ajx = (data.Tcompo[eI].Trans() * CMQ_FFyj);
                            CMQ_FMzj[0, 0] = 0.0;
                            CMQ_FMzj[1, 0] = CjY;
                            CMQ_FMzj[2, 0] = 0.0;
                            Vjx = (data.Tcompo[eI].Trans() * CMQ_FMzj);
                            // As for dir 1, this is one record per load and case, with dir passed
                            // as the axis code and zeros in both Mx positions.
                            CMQload.Add(new FEM_CMQ(data.Uload[i].LineNumber, data.Uload[i].dir, CiY, M0Y, QiY, 0.0, Aix[0, 0], Aix[1, 0], Aix[2, 0], Vix[0, 0], Vix[1, 0], Vix[2, 0], CjY, QjY, 0.0, Ajx[0, 0], Ajx[1, 0], Ajx[2, 0], Vjx[0, 0], Vjx[1, 0], Vjx[2, 0]));
                        }
                        else if (data.Uload[i].dir == 3)
                        {
                            // dir 3 repeats the Py logic with Pw taken from the load value. A
                            // downward vertical member flips Pw, and a sloped member scales by Cy
                            // for bending and Cx for Mx.
                            if (Math.Abs(UeVx) < tol && Math.Abs(UeVy) < tol)
                            {
                                if (UeVz < 0)
                                {
                                    // Only Pw is flipped here; there is no separate component copy
                                    // as in the Py block.
                                    Pw *= -1;
                                }

                                // With Pw = 4 and bL = 3 on an upward vertical member, the pinned
                                // branch gives QiY = QjY = 6 and M0Y = 4.5. The Z chain below
                                // gives M0Z = -4.5.
                                if (aIy == 0.0 && bIy == 0.0)
                                {
                                    //both end of a member = Pinned
                                    CiY = 0.0;
                                    CjY = 0.0;
                                    QiY = Pw * bL / 2.0;
                                    QjY = Pw * bL / 2.0;
                                    M0Y = Pw * bL * bL / 8.0;
                                }
                                else if (aIy == 1.0 && bIy == 1.0)
                                {
                                    //both end of a member = Fixed
                                    CiY = -Pw * bL * bL / 12.0;
                                    CjY = -Pw * bL * bL / 12.0;
                                    QiY = Pw * bL / 2.0;
                                    QjY = Pw * bL / 2.0;
                                    M0Y = Pw * bL * bL / 8.0;
                                }
                                else if (aIy == 0.0 && bIy == 1.0)
                                {
                                    //Start = pin-joint, End = Rigid
                                    CiY = 0.0;
                                    CjY = -Pw * bL * bL / 8.0;
                                    QiY = 3 * Pw * bL / 8.0;
                                    QjY = 5 * Pw * bL / 8.0;
                                    M0Y = 9 * Pw * bL * bL / 128.0;
                                }
                                else if (aIy == 1.0 && bIy == 0.0)
                                {
                                    //Start = Rigid, End = Pin-joint
                                    CiY = -Pw * bL * bL / 8.0;
                                    CjY = 0.0;
                                    QiY = 5 * Pw * bL / 8.0;
                                    QjY = 3 * Pw * bL / 8.0;
                                    M0Y = 9 * Pw * bL * bL / 128.0;
                                }
                                else if (aIy == 0.0 && bIy != 0.0)
                                {
                                    //Start = Pin-joint, End = Semi-Rigid
                                    Mab = -Pw * bL * bL / 12.0;
                                    Mba = -Pw * bL * bL / 12.0;
                                    Qab = Pw * bL / 2.0;
                                    Qba = Pw * bL / 2.0;
                                    CiY = 0.0;
                                    CjY = (Mba + 0.5 * Mab) / (1 + 3 * data.elements[eI].EIy / (data.elements[eI].kyj * bL));
                                    QiY = Qab - (CiY - CjY) / bL;
                                    QjY = Qba + (CiY - CjY) / bL;
                                    M0Y = Pw * bL * bL / 8.0;
                                }
                                else if (aIy != 0.0 && bIy == 0.0)
                                {
                                    //Start = Semi-Rigid, End = Pin-joint
                                    Mab = -Pw * bL * bL / 12.0;
                                    Mba = -Pw * bL * bL / 12.0;
                                    Qab = Pw * bL / 2.0;
                                    Qba = Pw * bL / 2.0;
                                    CiY = (Mab + 0.5 * Mba) / (1 + 3 * data.elements[eI].EIy / (data.elements[eI].kyi * bL));
                                    CjY = 0.0;
                                    QiY = Qab - (CiY - CjY) / bL;
                                    QjY = Qba + (CiY - CjY) / bL;
                                    M0Y = Pw * bL * bL / 8.0;
                                }
                                else
                                {
                                    //Start = Semi-Rigid, End = Semi-Rigid
                                    if (aIy == 1)
                                    {
                                        bT0 = 0;
                                    }
                                    else
                                    {
                                        bT0 = 2 * data.elements[eI].EIy / (data.elements[eI].kyi * bL);
                                    }

                                    if (bIy == 1)
                                    {
                                        bT1 = 0;
                                    }
                                    else
                                    {
                                        bT1 = 2 * data.elements[eI].EIy / (data.elements[eI].kyj * bL);
                                    }

                                    phai = 2 * bT0 + 1;
                                    phaj = 2 * bT1 + 1;
                                    Mab = Pw * bL * bL / 12.0;
                                    Mba = Pw * bL * bL / 12.0;
                                    Qab = Pw * bL / 2.0;
                                    Qba = Pw * bL / 2.0;
                                    CiY = -(phaj * Mab - bT1 * Mba) / (phaj * phai - bT1 * bT0);
                                    CjY = -(phai * Mba - bT0 * Mab) / (phai * phaj - bT0 * bT1);
                                    QiY = Qab + (CiY - CjY) / bL;
                                    QjY = Qba - (CiY - CjY) / bL;
                                    M0Y = Pw * bL * bL / 8.0;
                                }

                                //Zaxis
                                if (aIz == 0.0 && bIz == 0.0)
                                {
                                    //both end of a member = Pinned
                                    CiZ = 0.0;
                                    CjZ = 0.0;
                                    // The vertical Z chain uses the same Pw as the Y chain, with
                                    // no flip between them.
                                    QiZ = Pw * bL / 2.0;
                                    QjZ = Pw * bL / 2.0;
                                    M0Z = -Pw * bL * bL / 8.0;
                                }
                                else if (aIz == 1.0 && bIz == 1.0)
                                {
                                    //both end of a member = Fixed
                                    CiZ = Pw * bL * bL / 12.0;
                                    CjZ = Pw * bL * bL / 12.0;
                                    QiZ = Pw * bL / 2.0;
                                    QjZ = Pw * bL / 2.0;
                                    M0Z = -Pw * bL * bL / 8.0;
                                }
                                else if (aIz == 0.0 && bIz == 1.0)
                                {
                                    //Start = pin-joint, End = Rigid
                                    CiZ = 0.0;
                                    CjZ = Pw * bL * bL / 8.0;
                                    QiZ = 3 * Pw * bL / 8.0;
                                    QjZ = 5 * Pw * bL / 8.0;
                                    M0Z = -9 * Pw * bL * bL / 128.0;
                                }
                                else if (aIz == 1.0 && bIz == 0.0)
                                {
                                    //Start = Rigid, End = Pin-joint
                                    CiZ = Pw * bL * bL / 8.0;
                                    CjZ = 0.0;
                                    QiZ = 5 * Pw * bL / 8.0;
                                    QjZ = 3 * Pw * bL / 8.0;
                                    M0Z = -9 * Pw * bL * bL / 128.0;
                                }
                                else if (aIz == 0.0 && bIz != 0.0)
                                {
                                    //Start = Pin-joint, End = Semi-Rigid
                                    Mab = Pw * bL * bL / 12.0;
                                    Mba = Pw * bL * bL / 12.0;
                                    Qab = Pw * bL / 2.0;
                                    Qba = Pw * bL / 2.0;
                                    M0Y = -Pw * bL * bL / 8.0;
                                    CiZ = 0.0;
                                    // With Pw = 4 and bL = 3, Mab = 3 and the numerator is 4.5. A
                                    // ratio of 2 gives CjZ = 1.5, so QiZ = 6 - 0.5 = 5.5 and QjZ =
                                    // 6.5.
                                    CjZ = (Mba + 0.5 * Mab) / (1 + 3 * data.elements[eI].EIz / (data.elements[eI].kzj * bL));
                                    QiZ = Qab + (CiZ - CjZ) / bL;
                                    QjZ = Qba - (CiZ - CjZ) / bL;
                                    M0Z = -Pw * bL * bL / 8.0;
                                }
                                else if (aIz != 0.0 && bIz == 0.0)
                                {
                                    //Start = Semi-Rigid, End = Pin-joint
                                    Mab = Pw * bL * bL / 12.0;
                                    Mba = Pw * bL * bL / 12.0;
                                    Qab = Pw * bL / 2.0;
                                    Qba = Pw * bL / 2.0;
                                    CiZ = (Mab + 0.5 * Mba) / (1 + 3 * data.elements[eI].EIz / (data.elements[eI].kzi * bL));
                                    CjZ = 0.0;
                                    QiZ = Qab + (CiZ - CjZ) / bL;
                                    QjZ = Qba - (CiZ - CjZ) / bL;
                                    M0Z = -Pw * bL * bL / 8.0;
                                }
                                else
                                {
                                    //Start = Semi-Rigid, End = Semi-Rigid
                                    if (aIz == 1)
                                    {
                                        bT0 = 0;
                                    }
                                    else
                                    {
                                        bT0 = 2 * data.elements[eI].EIz / (data.elements[eI].kzi * bL);
                                    }

                                    if (bIz == 1)
                                    {
                                        bT1 = 0;
                                    }
                                    else
                                    {
                                        bT1 = 2 * data.elements[eI].EIz / (data.elements[eI].kzj * bL);
                                    }

                                    phai = 2 * bT0 + 1;
                                    phaj = 2 * bT1 + 1;
                                    Mab = Pw * bL * bL / 12.0;
                                    Mba = Pw * bL * bL / 12.0;
                                    Qab = Pw * bL / 2.0;
                                    Qba = Pw * bL / 2.0;
                                    M0Z = -Pw * bL * bL / 8.0;
                                    CiZ = (phaj * Mab - bT1 * Mba) / (phaj * phai - bT1 * bT0);
                                    CjZ = (phai * Mba - bT0 * Mab) / (phai * phaj - bT0 * bT1);
                                    QiZ = Qab - (CiZ - CjZ) / bL;
                                    QjZ = Qba + (CiZ - CjZ) / bL;
                                }

                                Mx = 0.0;

                                // This is the same single-record or split-record choice as in the
                                // gravity loop, with LineNumber in place of ei + 1.
                                if (data.elements[eI].RotateAxis == 0)
                                {
                                    CMQ_FFyi[0, 0] = Mx;
                                    CMQ_FFyi[1, 0] = 0.0;
                                    CMQ_FFyi[2, 0] = QiY;
                                    Aix = (data.Tcompo[eI].Trans() * CMQ_FFyi);
                                    CMQ_FMzi[0, 0] = 0.0;
                                    CMQ_FMzi[1, 0] = CiY;
                                    CMQ_FMzi[2, 0] = 0.0;
                                    Vix = (data.Tcompo[eI].Trans() * CMQ_FMzi);
                                    CMQ_FFyj[0, 0] = 0.0;
                                    CMQ_FFyj[1, 0] = 0.0;
                                    CMQ_FFyj[2, 0] = QjY;
                                    Ajx = (data.Tcompo[eI].Trans() * CMQ_FFyj);
                                    CMQ_FMzj[0, 0] = 0.0;
                                    CMQ_FMzj[1, 0] = CjY;
                                    CMQ_FMzj[2, 0] = 0.0;
                                    Vjx = (data.Tcompo[eI].Trans() * CMQ_FMzj);
                                    // One record with axis code 2 carries the Y-set values; Mx is
                                    // 0 for a vertical member.
                                    CMQload.Add(new FEM_CMQ(data.Uload[i].LineNumber, 2, CiY, M0Y, QiY, Mx, Aix[0, 0], Aix[1, 0], Aix[2, 0], Vix[0, 0], Vix[1, 0], Vix[2, 0], CjY, QjY, Mxj, Ajx[0, 0], Ajx[1, 0], Ajx[2, 0], Vjx[0, 0], Vjx[1, 0], Vjx[2, 0]));
                                }
                                else
                                {
                                    // Rotated: the Y set times cos(Ra) goes first, then the Z set
                                    // times sin(Ra), exactly as in the vertical Py case.
                                    double Ra = (data.elements[eI].RotateAxis * Math.PI / 180);
                                    CMQ_FFyi[0, 0] = Mx;
                                    CMQ_FFyi[1, 0] = 0.0;
                                    CMQ_FFyi[2, 0] = QiY * Math.Cos(Ra);
                                    Aix = (data.Tcompo[eI].Trans() * CMQ_FFyi);
                                    CMQ_FMzi[0, 0] = 0.0;
                                    CMQ_FMzi[1, 0] = CiY * Math.Cos(Ra);
                                    CMQ_FMzi[2, 0] = 0.0;
                                    Vix = (data.Tcompo[eI].Trans() * CMQ_FMzi);
                                    CMQ_FFzi[0, 0] = Mx;
                                    CMQ_FFzi[1, 0] = 0.0;
                                    CMQ_FFzi[2, 0] = QjY * Math.Cos(Ra);
                                    Tix = (data.Tcompo[eI].Trans() * CMQ_FFzi);
                                    CMQ_FMyi[0, 0] = 0.0;
                                    CMQ_FMyi[1, 0] = CjY * Math.Cos(Ra);
                                    CMQ_FMyi[2, 0] = 0.0;
                                    Tjx = (data.Tcompo[eI].Trans() * CMQ_FMyi);
                                    CMQload.Add(new FEM_CMQ(data.Uload[i].LineNumber, 2, CiY * Math.Cos(Ra), M0Y * Math.Cos(Ra), QiY * Math.Cos(Ra), Mx, Aix[0, 0], Aix[1, 0], Aix[2, 0], Vix[0, 0], Vix[1, 0], Vix[2, 0], CjY * Math.Cos(Ra), QjY * Math.Cos(Ra), Mxj, Tix[0, 0], Tix[1, 0], Tix[2, 0], Tjx[0, 0], Tjx[1, 0], Tjx[2, 0]));

                                    //Z-axis
                                    Mx = 0.0;
                                    // Second record: axis code 1, with the Z-set shear in entry 1
                                    // and the moment in entry 2, each times sin(Ra).
                                    CMQ_FFyj[0, 0] = 0.0;
                                    CMQ_FFyj[1, 0] = QiZ * Math.Sin(Ra);
                                    CMQ_FFyj[2, 0] = 0.0;
                                    Ajx = (data.Tcompo[eI].Trans() * CMQ_FFyj);
                                    CMQ_FMzj[0, 0] = 0.0;
                                    CMQ_FMzj[1, 0] = 0.0;
                                    CMQ_FMzj[2, 0] = CiZ * Math.Sin(Ra);
                                    Vjx = (data.Tcompo[eI].Trans() * CMQ_FMzj);
                                    CMQ_FFzj[0, 0] = 0.0;
                                    CMQ_FFzj[1, 0] = QjZ * Math.Sin(Ra);
                                    CMQ_FFzj[2, 0] = 0.0;
                                    CMQ_FMxi = (data.Tcompo[eI].Trans() * CMQ_FFzj);
                                    CMQ_FMyj[0, 0] = 0.0;
                                    CMQ_FMyj[1, 0] = 0.0;
                                    CMQ_FMyj[2, 0] = CjZ * Math.Sin(Ra);
                                    CMQ_FMxj = (data.Tcompo[eI].Trans() * CMQ_FMyj);
                                    CMQload.Add(new FEM_CMQ(data.Uload[i].LineNumber, 1, CiZ * Math.Sin(Ra), M0Z * Math.Sin(Ra), QiZ * Math.Sin(Ra), Mx, Ajx[0, 0], Ajx[1, 0], Ajx[2, 0], Vjx[0, 0], Vjx[1, 0], Vjx[2, 0], CjZ * Math.Sin(Ra), QjZ * Math.Sin(Ra), Mx, CMQ_FMxi[0, 0], CMQ_FMxi[1, 0], CMQ_FMxi[2, 0], CMQ_FMxj[0, 0], CMQ_FMxj[1, 0], CMQ_FMxj[2, 0]));
                                }
                            }
                            else
                            {
                                //Member with slopes
                                Lxy = Math.Sqrt(UeVx * UeVx + UeVy * UeVy) * dimension;
                                // Sloped member under dir 3: the plan cosines are computed as in
                                // the Py block. For UeVx = 4 and UeVy = 3, Cx = 0.8 and Cy = 0.6.
                                Cx = UeVx / Lxy * dimension;
                                Cy = UeVy / Lxy * dimension;

                                if (aIy == 0.0 && bIy == 0.0)
                                {
                                    //both end of a member = Pinned
                                    CiY = 0.0;
                                    CjY = 0.0;
                                    // With Pw = 1, bL = 20, Cx = 0.8 and Cy = 0.6, the pinned
                                    // branch gives QiY = 6, M0Y = 30 and Mx = -8.
                                    QiY = Pw * bL / 2.0 * Cy;
                                    QjY = Pw * bL / 2.0 * Cy;
                                    M0Y = Pw * bL * bL / 8.0 * Cy;
                                    Mx = -Pw * bL / 2.0 * Cx;
                                }
                                else if (aIy == 1.0 && bIy == 1.0)
                                {
                                    //both end of a member = Fixed
                                    CiY = Pw * bL * bL / 12.0 * Cy;
                                    CjY = Pw * bL * bL / 12.0 * Cy;
                                    QiY = Pw * bL / 2.0 * Cy;
                                    QjY = Pw * bL / 2.0 * Cy;
                                    M0Y = -Pw * bL * bL / 8.0 * Cy;
                                    Mx = -Pw * bL / 2.0 * Cx;
                                }
                                else if (aIy == 0.0 && bIy == 1.0)
                                {
                                    //Start = pin-joint, End = Rigid
                                    CiY = 0.0;
                                    CjY = Pw * bL * bL / 8.0 * Cy;
                                    QiY = 3 * Pw * bL / 8.0 * Cy;
                                    QjY = 5 * Pw * bL / 8.0 * Cy;
                                    M0Y = -9 * Pw * bL * bL / 128.0 * Cy;
                                    Mx = -Pw * bL / 2.0 * Cx;
                                }
                                else if (aIy == 1.0 && bIy == 0.0)
                                {
                                    //Start = Rigid, End = Pin-joint
                                    CiY = Pw * bL * bL / 8.0 * Cy;
                                    CjY = 0.0;
                                    QiY = 5 * Pw * bL / 8.0 * Cy;
                                    QjY = 3 * Pw * bL / 8.0 * Cy;
                                    M0Y = -9 * Pw * bL * bL / 128.0 * Cy;
                                    Mx = -Pw * bL / 2.0 * Cx;
                                }
                                else if (aIy == 0.0 && bIy != 0.0)
                                {
                                    //Start = Pin-joint, End = Semi-Rigid
                                    Mab = Pw * bL * bL / 12.0 * Cy;
                                    Mba = Pw * bL * bL / 12.0 * Cy;
                                    Qab = Pw * bL / 2.0 * Cy;
                                    Qba = Pw * bL / 2.0 * Cy;
                                    M0Y = -Pw * bL * bL / 8.0 * Cy;
                                    Mx = -Pw * bL / 2.0 * Cx;
                                    CiY = 0.0;
                                    CjY = (Mba + 0.5 * Mab) / (1 + 3 * data.elements[eI].EIy / (data.elements[eI].kyj * bL));
                                    QiY = Qab - (CiY - CjY) / bL;
                                    QjY = Qba + (CiY - CjY) / bL;
                                }
                                else if (aIy != 0.0 && bIy == 0.0)
                                {
                                    //Start = Semi-Rigid, End = Pin-joint
                                    Mab = Pw * bL * bL / 12.0 * Cy;
                                    Mba = Pw * bL * bL / 12.0 * Cy;
                                    Qab = Pw * bL / 2.0 * Cy;
                                    Qba = Pw * bL / 2.0 * Cy;
                                    M0Y = -Pw * bL * bL / 8.0 * Cy;
                                    Mx = -Pw * bL / 2.0 * Cx;
                                    CiY = (Mab + 0.5 * Mba) / (1 + 3 * data.elements[eI].EIy / (data.elements[eI].kyi * bL));
                                    CjY = 0.0;
                                    QiY = Qab - (CiY - CjY) / bL;
                                    QjY = Qba + (CiY - CjY) / bL;
                                }
                                else
                                {
                                    //Start = Semi-Rigid, End = Semi-Rigid
                                    if (aIy == 1)
                                    {
                                        bT0 = 0;
                                    }
                                    else
                                    {
                                        bT0 = 2 * data.elements[eI].EIy / (data.elements[eI].kyi * bL);
                                    }

                                    if (bIy == 1)
                                    {
                                        bT1 = 0;
                                    }
                                    else
                                    {
                                        bT1 = 2 * data.elements[eI].EIy / (data.elements[eI].kyj * bL);
                                    }

                                    phai = 2 * bT0 + 1;
                                    phaj = 2 * bT1 + 1;
                                    Mab = Pw * bL * bL / 12.0 * Cy;
                                    Mba = Pw * bL * bL / 12.0 * Cy;
                                    Qab = Pw * bL / 2.0 * Cy;
                                    Qba = Pw * bL / 2.0 * Cy;
                                    CiY = -(phaj * Mab - bT1 * Mba) / (phaj * phai - bT1 * bT0);
                                    CjY = -(phai * Mba - bT0 * Mab) / (phai * phaj - bT0 * bT1);
                                    QiY = Qab + (CiY - CjY) / bL;
                                    QjY = Qba - (CiY - CjY) / bL;
                                    M0Y = Pw * bL * bL / 8.0 * Cy;
                                    Mx = -Pw * bL / 2.0 * Cx;
                                }

                                //Reverse Y
                                Pw *= -1;
                                // The Z chain works with the negated Pw. With the same numbers,
                                // the pinned branch gives QiZ = -6, M0Z = -30 and Mx = 8, which
                                // replaces the Y-chain Mx.
                                if (aIz == 0.0 && bIz == 0.0)
                                {
                                    //both end of a member = Pinned
                                    CiZ = 0.0;
                                    CjZ = 0.0;
                                    QiZ = Pw * bL / 2.0 * Cy;
                                    QjZ = Pw * bL / 2.0 * Cy;
                                    M0Z = Pw * bL * bL / 8.0 * Cy;
                                    Mx = -Pw * bL / 2.0 * Cx;
                                }
                                else if (aIz == 1.0 && bIz == 1.0)
                                {
                                    //both end of a member = Fixed
                                    CiZ = Pw * bL * bL / 12.0 * Cy;
                                    CjZ = Pw * bL * bL / 12.0 * Cy;
                                    QiZ = Pw * bL / 2.0 * Cy;
                                    QjZ = Pw * bL / 2.0 * Cy;
                                    M0Z = -Pw * bL * bL / 8.0 * Cy;
                                    Mx = -Pw * bL / 2.0 * Cx;
                                }
                                else if (aIz == 0.0 && bIz == 1.0)
                                {
                                    //Start = pin-joint, End = Rigid
                                    CiZ = 0.0;
                                    CjZ = Pw * bL * bL / 8.0 * Cy;
                                    QiZ = 3 * Pw * bL / 8.0 * Cy;
                                    QjZ = 5 * Pw * bL / 8.0 * Cy;
                                    M0Z = -9 * Pw * bL * bL / 128.0 * Cy;
                                    Mx = -Pw * bL / 2.0 * Cx;
                                }
                                else if (aIz == 1.0 && bIz == 0.0)
                                {
                                    //Start = Rigid, End = Pin-joint
                                    CiZ = Pw * bL * bL / 8.0 * Cy;
                                    CjZ = 0.0;
                                    QiZ = 5 * Pw * bL / 8.0 * Cy;
                                    QjZ = 3 * Pw * bL / 8.0 * Cy;
                                    M0Z = -9 * Pw * bL * bL / 128.0 * Cy;
                                    Mx = -Pw * bL / 2.0 * Cx;
                                }
                                else if (aIz == 0.0 && bIz != 0.0)
                                {
                                    //Start = Pin-joint, End = Semi-Rigid
                                    Mab = Pw * bL * bL / 12.0 * Cy;
                                    Mba = Pw * bL * bL / 12.0 * Cy;
                                    Qab = Pw * bL / 2.0 * Cy;
                                    Qba = Pw * bL / 2.0 * Cy;
                                    M0Y = -Pw * bL * bL / 8.0 * Cy;
                                    Mx = -Pw * bL / 2.0 * Cx;
                                    CiZ = 0.0;
                                    // With Pw = -1, bL = 20 and Cy = 0.6, Mab = -20 and the
                                    // numerator is -30. A ratio of 0.5 gives CjZ = -20, so QiZ =
                                    // -6 - 1 = -7 and QjZ = -5.
                                    CjZ = (Mba + 0.5 * Mab) / (1 + 3 * data.elements[eI].EIz / (data.elements[eI].kzj * bL));
                                    QiZ = Qab - (CiZ - CjZ) / bL;
                                    QjZ = Qba + (CiZ - CjZ) / bL;
                                }
                                else if (aIz != 0.0 && bIz == 0.0)
                                {
                                    //Start = Semi-Rigid, End = Pin-joint
                                    Mab = Pw * bL * bL / 12.0 * Cy;
                                    Mba = Pw * bL * bL / 12.0 * Cy;
                                    Qab = Pw * bL / 2.0 * Cy;
                                    Qba = Pw * bL / 2.0 * Cy;
                                    M0Z = -Pw * bL * bL / 8.0 * Cy;
                                    Mx = -Pw * bL / 2.0 * Cx;
                                    CiZ = (Mab + 0.5 * Mba) / (1 + 3 * data.elements[eI].EIz / (data.elements[eI].kzi * bL));
                                    CjZ = 0.0;
                                    QiZ = Qab - (CiZ - CjZ) / bL;
                                    QjZ = Qba + (CiZ - CjZ) / bL;
                                }
                                else
                                {
                                    //Start = Semi-Rigid, End = Semi-Rigid
                                    if (aIz == 1)
                                    {
                                        bT0 = 0;
                                    }
                                    else
                                    {
                                        bT0 = 2 * data.elements[eI].EIz / (data.elements[eI].kzi * bL);
                                    }

                                    if (bIz == 1)
                                    {
                                        bT1 = 0;
                                    }
                                    else
                                    {
                                        bT1 = 2 * data.elements[eI].EIz / (data.elements[eI].kzj * bL);
                                    }

                                    phai = 2 * bT0 + 1;
                                    phaj = 2 * bT1 + 1;
                                    Mab = Pw * bL * bL / 12.0 * Cy;
                                    Mba = Pw * bL * bL / 12.0 * Cy;
                                    Qab = Pw * bL / 2.0 * Cy;
                                    Qba = Pw * bL / 2.0 * Cy;
                                    M0Z = -Pw * bL * bL / 8.0 * Cy;
                                    Mx = -Pw * bL / 2.0 * Cx;
                                    CiZ = (phaj * Mab - bT1 * Mba) / (phaj * phai - bT1 * bT0);
                                    CjZ = (phai * Mba - bT0 * Mab) / (phai * phaj - bT0 * bT1);
                                    QiZ = Qab - (CiZ - CjZ) / bL;
                                    QjZ = Qba + (CiZ - CjZ) / bL;
                                }

                                // Unrotated: one Z-set record with axis code 1 and the Z-chain Mx
                                // in entry 0 of both force vectors.
                                if (data.elements[eI].RotateAxis == 0)
                                {
                                    CMQ_FFyi[0, 0] = Mx;
                                    CMQ_FFyi[1, 0] = QiZ;
                                    CMQ_FFyi[2, 0] = 0.0;
                                    Aix = (data.Tcompo[eI].Trans() * CMQ_FFyi);
                                    CMQ_FMzi[0, 0] = 0.0;
                                    CMQ_FMzi[1, 0] = 0.0;
                                    CMQ_FMzi[2, 0] = CiZ;
                                    Vix = (data.Tcompo[eI].Trans() * CMQ_FMzi);
                                    CMQ_FFyj[0, 0] = Mx;
                                    CMQ_FFyj[1, 0] = QjZ;
                                    CMQ_FFyj[2, 0] = 0.0;
                                    Ajx = (data.Tcompo[eI].Trans() * CMQ_FFyj);
                                    CMQ_FMzj[0, 0] = 0.0;
                                    CMQ_FMzj[1, 0] = 0.0;
                                    CMQ_FMzj[2, 0] = CjZ;
                                    Vjx = (data.Tcompo[eI].Trans() * CMQ_FMzj);
                                    CMQload.Add(new FEM_CMQ(data.Uload[i].LineNumber, 1, CiZ, M0Z, QiZ, Mx, Aix[0, 0], Aix[1, 0], Aix[2, 0], Vix[0, 0], Vix[1, 0], Vix[2, 0], CjZ, QjZ, Mx, Ajx[0, 0], Ajx[1, 0], Ajx[2, 0], Vjx[0, 0], Vjx[1, 0], Vjx[2, 0]));
                                }
                                else
                                {
                                    // Rotated sloped member: the Y set with sin(Ra) goes first,
                                    // then the Z set with cos(Ra), as in the sloped Py case.
                                    double Ra = (data.elements[eI].RotateAxis * Math.PI / 180);
                                    CMQ_FFyi[0, 0] = Mx;
                                    CMQ_FFyi[1, 0] = 0.0;
                                    CMQ_FFyi[2, 0] = QiY * Math.Sin(Ra);
                                    Aix = (data.Tcompo[eI].Trans() * CMQ_FFyi);
                                    CMQ_FMzi[0, 0] = 0.0;
                                    CMQ_FMzi[1, 0] = CiY * Math.Sin(Ra);
                                    CMQ_FMzi[2, 0] = 0.0;
                                    Vix = (data.Tcompo[eI].Trans() * CMQ_FMzi);
                                    CMQ_FFzi[0, 0] = Mx;
                                    CMQ_FFzi[1, 0] = 0.0;
                                    CMQ_FFzi[2, 0] = QjY * Math.Sin(Ra);
                                    Tix = (data.Tcompo[eI].Trans() * CMQ_FFzi);
                                    CMQ_FMyi[0, 0] = 0.0;
                                    CMQ_FMyi[1, 0] = CjY * Math.Sin(Ra);
                                    CMQ_FMyi[2, 0] = 0.0;
                                    Tjx = (data.Tcompo[eI].Trans() * CMQ_FMyi);
                                    CMQload.Add(new FEM_CMQ(data.Uload[i].LineNumber, 2, CiY * Math.Sin(Ra), M0Y * Math.Sin(Ra), QiY * Math.Sin(Ra), Mx, Aix[0, 0], Aix[1, 0], Aix[2, 0], Vix[0, 0], Vix[1, 0], Vix[2, 0], CjY * Math.Sin(Ra), QjY * Math.Sin(Ra), Mx, Tix[0, 0], Tix[1, 0], Tix[2, 0], Tjx[0, 0], Tjx[1, 0], Tjx[2, 0]));

                                    //Z-axis
                                    Mx = 0.0;
                                    // Mx is 0 in the Z-set record; only the first record carries
                                    // the Z-chain Mx.
                                    CMQ_FFyj[0, 0] = 0.0;
                                    CMQ_FFyj[1, 0] = QiZ * Math.Cos(Ra);
                                    CMQ_FFyj[2, 0] = 0.0;
                                    Ajx = (data.Tcompo[eI].Trans() * CMQ_FFyj);
                                    CMQ_FMzj[0, 0] = 0.0;
                                    CMQ_FMzj[1, 0] = 0.0;
                                    CMQ_FMzj[2, 0] = CiZ * Math.Cos(Ra);
                                    Vjx = (data.Tcompo[eI].Trans() * CMQ_FMzj);
                                    CMQ_FFzj[0, 0] = 0.0;
                                    CMQ_FFzj[1, 0] = QjZ * Math.Cos(Ra);
                                    CMQ_FFzj[2, 0] = 0.0;
                                    CMQ_FMxi = (data.Tcompo[eI].Trans() * CMQ_FFzj);
                                    CMQ_FMyj[0, 0] = 0.0;
                                    CMQ_FMyj[1, 0] = 0.0;
                                    CMQ_FMyj[2, 0] = CjZ * Math.Cos(Ra);
                                    CMQ_FMxj = (data.Tcompo[eI].Trans() * CMQ_FMyj);
                                    CMQload.Add(new FEM_CMQ(data.Uload[i].LineNumber, 1, CiZ * Math.Cos(Ra), M0Z * Math.Cos(Ra), QiZ * Math.Cos(Ra), Mx, Ajx[0, 0], Ajx[1, 0], Ajx[2, 0], Vjx[0, 0], Vjx[1, 0], Vjx[2, 0], CjZ * Math.Cos(Ra), QjZ * Math.Cos(Ra), Mx, CMQ_FMxi[0, 0], CMQ_FMxi[1, 0], CMQ_FMxi[2, 0], CMQ_FMxj[0, 0], CMQ_FMxj[1, 0], CMQ_FMxj[2, 0]));
                                }
                            }
                        }
                        else if (data.Uload[i].dir == 4)
                        {
                            // dir 4 repeats the Pz logic with Pw taken from the load value. On a
                            // vertical member, Pw is flipped for a downward member and flipped
                            // again before the Z chain.
                            if (Math.Abs(UeVx) < tol && Math.Abs(UeVy) < tol)
                            {
                                //Check the direction whether straight or reverse
                                if (UeVz < 0)
                                {
                                    // For a value of 5 on an upward member, the Y chain sees 5 and
                                    // the Z chain sees -5. On a downward member the two signs
                                    // swap.
                                    Pw *= -1;
                                }

                                // With Pw = 5 and bL = 2, the pinned branch gives QiY = QjY = 5
                                // and M0Y = 2.5.
                                if (aIy == 0.0 && bIy == 0.0)
                                {
                                    //both end of a member = Pinned
                                    CiY = 0.0;
                                    CjY = 0.0;
                                    QiY = Pw * bL / 2.0;
                                    QjY = Pw * bL / 2.0;
                                    M0Y = Pw * bL * bL / 8.0;
                                }
                                else if (aIy == 1.0 && bIy == 1.0)
                                {
                                    //both end of a member = Fixed
                                    CiY = -Pw * bL * bL / 12.0;
                                    CjY = -Pw * bL * bL / 12.0;
                                    QiY = Pw * bL / 2.0;
                                    QjY = Pw * bL / 2.0;
                                    M0Y = Pw * bL * bL / 8.0;
                                }
                                else if (aIy == 0.0 && bIy == 1.0)
                                {
                                    //Start = pin-joint, End = Rigid
                                    CiY = 0.0;
                                    CjY = -Pw * bL * bL / 8.0;
                                    QiY = 3 * Pw * bL / 8.0;
                                    QjY = 5 * Pw * bL / 8.0;
                                    M0Y = 9 * Pw * bL * bL / 128.0;
                                }
                                else if (aIy == 1.0 && bIy == 0.0)
                                {
                                    //Start = Rigid, End = Pin-joint
                                    CiY = -Pw * bL * bL / 8.0;
                                    CjY = 0.0;
                                    QiY = 5 * Pw * bL / 8.0;
                                    QjY = 3 * Pw * bL / 8.0;
                                    M0Y = 9 * Pw * bL * bL / 128.0;
                                }
                                else if (aIy == 0.0 && bIy != 0.0)
                                {
                                    //Start = Pin-joint, End = Semi-Rigid
                                    Mab = -Pw * bL * bL / 12.0;
                                    Mba = -Pw * bL * bL / 12.0;
                                    Qab = Pw * bL / 2.0;
                                    Qba = Pw * bL / 2.0;
                                    CiY = 0.0;
                                    CjY = (Mba + 0.5 * Mab) / (1 + 3 * data.elements[eI].EIy / (data.elements[eI].kyj * bL));
                                    QiY = Qab - (CiY - CjY) / bL;
                                    QjY = Qba + (CiY - CjY) / bL;
                                    M0Y = Pw * bL * bL / 8.0;
                                }
                                else if (aIy != 0.0 && bIy == 0.0)
                                {
                                    //Start = Semi-Rigid, End = Pin-joint
                                    Mab = -Pw * bL * bL / 12.0;
                                    Mba = -Pw * bL * bL / 12.0;
                                    Qab = Pw * bL / 2.0;
                                    Qba = Pw * bL / 2.0;
                                    CiY = (Mab + 0.5 * Mba) / (1 + 3 * data.elements[eI].EIy / (data.elements[eI].kyi * bL));
                                    CjY = 0.0;
                                    QiY = Qab - (CiY - CjY) / bL;
                                    QjY = Qba + (CiY - CjY) / bL;
                                    M0Y = Pw * bL * bL / 8.0;
                                }
                                else
                                {
                                    //Start = Semi-Rigid, End = Semi-Rigid
                                    if (aIy == 1)
                                    {
                                        bT0 = 0;
                                    }
                                    else
                                    {
                                        bT0 = 2 * data.elements[eI].EIy / (data.elements[eI].kyi * bL);
                                    }

                                    if (bIy == 1)
                                    {
                                        bT1 = 0;
                                    }
                                    else
                                    {
                                        bT1 = 2 * data.elements[eI].EIy / (data.elements[eI].kyj * bL);
                                    }

                                    phai = 2 * bT0 + 1;
                                    phaj = 2 * bT1 + 1;
                                    Mab = Pw * bL * bL / 12.0;
                                    Mba = Pw * bL * bL / 12.0;
                                    Qab = Pw * bL / 2.0;
                                    Qba = Pw * bL / 2.0;
                                    CiY = -(phaj * Mab - bT1 * Mba) / (phaj * phai - bT1 * bT0);
                                    CjY = -(phai * Mba - bT0 * Mab) / (phai * phaj - bT0 * bT1);
                                    QiY = Qab + (CiY - CjY) / bL;
                                    QjY = Qba - (CiY - CjY) / bL;
                                    M0Y = Pw * bL * bL / 8.0;
                                }

                                //Zaxis
                                Pw *= -1;
                                // The Z chain now works with the negated Pw. With Pw = -5 and bL =
                                // 2, the pinned branch gives QiZ = -5 and M0Z = 2.5.
                                if (aIz == 0.0 && bIz == 0.0)
                                {
                                    //both end of a member = Pinned
                                    CiZ = 0.0;
                                    CjZ = 0.0;
                                    QiZ = Pw * bL / 2.0;
                                    QjZ = Pw * bL / 2.0;
                                    M0Z = -Pw * bL * bL / 8.0;
                                }
                                else if (aIz == 1.0 && bIz == 1.0)
                                {
                                    //both end of a member = Fixed
                                    CiZ = Pw * bL * bL / 12.0;
                                    CjZ = Pw * bL * bL / 12.0;
                                    QiZ = Pw * bL / 2.0;
                                    QjZ = Pw * bL / 2.0;
                                    M0Z = -Pw * bL * bL / 8.0;
                                }
                                else if (aIz == 0.0 && bIz == 1.0)
                                {
                                    //Start = pin-joint, End = Rigid
                                    CiZ = 0.0;
                                    CjZ = Pw * bL * bL / 8.0;
                                    QiZ = 3 * Pw * bL / 8.0;
                                    QjZ = 5 * Pw * bL / 8.0;
                                    M0Z = -9 * Pw * bL * bL / 128.0;
                                }
                                else if (aIz == 1.0 && bIz == 0.0)
                                {
                                    //Start = Rigid, End = Pin-joint
                                    CiZ = Pw * bL * bL / 8.0;
                                    CjZ = 0.0;
                                    QiZ = 5 * Pw * bL / 8.0;
                                    QjZ = 3 * Pw * bL / 8.0;
                                    M0Z = -9 * Pw * bL * bL / 128.0;
                                }
                                else if (aIz == 0.0 && bIz != 0.0)
                                {
                                    //Start = Pin-joint, End = Semi-Rigid
                                    Mab = Pw * bL * bL / 12.0;
                                    Mba = Pw * bL * bL / 12.0;
                                    Qab = Pw * bL / 2.0;
                                    Qba = Pw * bL / 2.0;
                                    M0Y = -Pw * bL * bL / 8.0;
                                    CiZ = 0.0;
                                    // With Pw = -5 and bL = 2, Mab ≈ -1.667 and the numerator is
                                    // -2.5. A ratio of 0.25 gives a divisor of 1.25 and CjZ = -2,
                                    // so QiZ = -5 + 1 = -4 and QjZ = -6.
                                    CjZ = (Mba + 0.5 * Mab) / (1 + 3 * data.elements[eI].EIz / (data.elements[eI].kzj * bL));
                                    QiZ = Qab + (CiZ - CjZ) / bL;
                                    QjZ = Qba - (CiZ - CjZ) / bL;
                                    M0Z = -Pw * bL * bL / 8.0;
                                }
                                else if (aIz != 0.0 && bIz == 0.0)
                                {
                                    //Start = Semi-Rigid, End = Pin-joint
                                    Mab = Pw * bL * bL / 12.0;
                                    Mba = Pw * bL * bL / 12.0;
                                    Qab = Pw * bL / 2.0;
                                    Qba = Pw * bL / 2.0;
                                    CiZ = (Mab + 0.5 * Mba) / (1 + 3 * data.elements[eI].EIz / (data.elements[eI].kzi * bL));
                                    CjZ = 0.0;
                                    QiZ = Qab + (CiZ - CjZ) / bL;
                                    QjZ = Qba - (CiZ - CjZ) / bL;
                                    M0Z = -Pw * bL * bL / 8.0;
                                }
                                else
                                {
                                    //Start = Semi-Rigid, End = Semi-Rigid
                                    if (aIz == 1)
                                    {
                                        bT0 = 0;
                                    }
                                    else
                                    {
                                        bT0 = 2 * data.elements[eI].EIz / (data.elements[eI].kzi * bL);
                                    }

                                    if (bIz == 1)
                                    {
                                        bT1 = 0;
                                    }
                                    else
                                    {
                                        bT1 = 2 * data.elements[eI].EIz / (data.elements[eI].kzj * bL);
                                    }

                                    phai = 2 * bT0 + 1;
                                    phaj = 2 * bT1 + 1;
                                    Mab = Pw * bL * bL / 12.0;
                                    Mba = Pw * bL * bL / 12.0;
                                    Qab = Pw * bL / 2.0;
                                    Qba = Pw * bL / 2.0;
                                    M0Z = -Pw * bL * bL / 8.0;
                                    CiZ = (phaj * Mab - bT1 * Mba) / (phaj * phai - bT1 * bT0);
                                    CjZ = (phai * Mba - bT0 * Mab) / (phai * phaj - bT0 * bT1);
                                    QiZ = Qab - (CiZ - CjZ) / bL;
                                    QjZ = Qba + (CiZ - CjZ) / bL;
                                }

                                // A vertical member under dir 4 gets no Mx.
                                Mx = 0.0;

                                if (data.elements[eI].RotateAxis == 0)
                                {
                                    CMQ_FFyi[0, 0] = Mx;
                                    CMQ_FFyi[1, 0] = QiZ;
                                    CMQ_FFyi[2, 0] = 0.0;
                                    Aix = (data.Tcompo[eI].Trans() * CMQ_FFyi);
                                    CMQ_FMzi[0, 0] = 0.0;
                                    CMQ_FMzi[1, 0] = 0.0;
                                    CMQ_FMzi[2, 0] = CiZ;
                                    Vix = (data.Tcompo[eI].Trans() * CMQ_FMzi);
                                    CMQ_FFyj[0, 0] = Mx;
                                    CMQ_FFyj[1, 0] = QjZ;
                                    CMQ_FFyj[2, 0] = 0.0;
                                    Ajx = (data.Tcompo[eI].Trans() * CMQ_FFyj);
                                    CMQ_FMzj[0, 0] = 0.0;
                                    CMQ_FMzj[1, 0] = 0.0;
                                    CMQ_FMzj[2, 0] = CjZ;
                                    Vjx = (data.Tcompo[eI].Trans() * CMQ_FMzj);
                                    CMQload.Add(new FEM_CMQ(data.Uload[i].LineNumber, 1, CiZ, M0Z, QiZ, Mx, Aix[0, 0], Aix[1, 0], Aix[2, 0], Vix[0, 0], Vix[1, 0], Vix[2, 0], CjZ, QjZ, Mx, Ajx[0, 0], Ajx[1, 0], Ajx[2, 0], Vjx[0, 0], Vjx[1, 0], Vjx[2, 0]));
                                }
                                else
                                {
                                    // Rotated vertical member under dir 4: the Z set with cos(Ra)
                                    // goes first, then the Y set with sin(Ra), as in the vertical
                                    // Pz case.
                                    double Ra = (data.elements[eI].RotateAxis * Math.PI / 180);
                                    CMQ_FFyi[0, 0] = Mx;
                                    CMQ_FFyi[1, 0] = QiZ * Math.Cos(Ra);
                                    CMQ_FFyi[2, 0] = 0.0;
                                    Aix = (data.Tcompo[eI].Trans() * CMQ_FFyi);
                                    CMQ_FMzi[0, 0] = 0.0;
                                    CMQ_FMzi[1, 0] = 0.0;
                                    CMQ_FMzi[2, 0] = CiZ * Math.Cos(Ra);
                                    Vix = (data.Tcompo[eI].Trans() * CMQ_FMzi);
                                    CMQ_FFzi[0, 0] = Mx;
                                    CMQ_FFzi[1, 0] = QjZ * Math.Cos(Ra);
                                    CMQ_FFzi[2, 0] = 0.0;
                                    Tix = (data.Tcompo[eI].Trans() * CMQ_FFzi);
                                    CMQ_FMyi[0, 0] = 0.0;
                                    CMQ_FMyi[1, 0] = 0.0;
                                    CMQ_FMyi[2, 0] = CjZ * Math.Cos(Ra);
                                    Tjx = (data.Tcompo[eI].Trans() * CMQ_FMyi);
                                    CMQload.Add(new FEM_CMQ(data.Uload[i].LineNumber, 1, CiZ * Math.Cos(Ra), M0Z * Math.Cos(Ra), QiZ * Math.Cos(Ra), Mx, Aix[0, 0], Aix[1, 0], Aix[2, 0], Vix[0, 0], Vix[1, 0], Vix[2, 0], CjZ * Math.Cos(Ra), QjZ * Math.Cos(Ra), Mx, Tix[0, 0], Tix[1, 0], Tix[2, 0], Tjx[0, 0], Tjx[1, 0], Tjx[2, 0]));

                                    //Y-axis
                                    Mx = 0.0;
                                    // Second record: the Y-set shear goes to entry 2 and the
                                    // moment to entry 1, each times sin(Ra), with axis code 2.
                                    CMQ_FFyj[0, 0] = 0.0;
                                    CMQ_FFyj[1, 0] = 0.0;
                                    CMQ_FFyj[2, 0] = QiY * Math.Sin(Ra);
                                    Ajx = (data.Tcompo[eI].Trans() * CMQ_FFyj);
                                    CMQ_FMzj[0, 0] = 0.0;
                                    CMQ_FMzj[1, 0] = CiY * Math.Sin(Ra);
                                    CMQ_FMzj[2, 0] = 0.0;
                                    Vjx = (data.Tcompo[eI].Trans() * CMQ_FMzj);
                                    CMQ_FFzj[0, 0] = 0.0;
                                    CMQ_FFzj[1, 0] = 0.0;
                                    CMQ_FFzj[2, 0] = QjY * Math.Sin(Ra);
                                    CMQ_FMxi = (data.Tcompo[eI].Trans() * CMQ_FFzj);
                                    CMQ_FMyj[0, 0] = 0.0;
                                    CMQ_FMyj[1, 0] = CjY * Math.Sin(Ra);
                                    CMQ_FMyj[2, 0] = 0.0;
                                    CMQ_FMxj = (data.Tcompo[eI].Trans() * CMQ_FMyj);
                                    CMQload.Add(new FEM_CMQ(data.Uload[i].LineNumber, 2, CiY * Math.Sin(Ra), M0Y * Math.Sin(Ra), QiY * Math.Sin(Ra), Mx, Ajx[0, 0], Ajx[1, 0], Ajx[2, 0], Vjx[0, 0], Vjx[1, 0], Vjx[2, 0], CjY * Math.Sin(Ra), QjY * Math.Sin(Ra), Mx, CMQ_FMxi[0, 0], CMQ_FMxi[1, 0], CMQ_FMxi[2, 0], CMQ_FMxj[0, 0], CMQ_FMxj[1, 0], CMQ_FMxj[2, 0]));
                                }
                            }
                            else
                            {
                                //Member with slopes
                                Lxy = Math.Sqrt(UeVx * UeVx + UeVy * UeVy) * dimension;
                                // Sloped member under dir 4: Cx scales the shears and moments and
                                // Cy scales Mx, as in the sloped Pz block.
                                Cy = UeVy / Lxy * dimension;
                                Cx = UeVx / Lxy * dimension;
                                // Pw is negated here and again before the Z chain, so the Y chain
                                // sees the negated value and the Z chain the original.
                                Pw *= -1;

                                if (aIy == 0.0 && bIy == 0.0)
                                {
                                    //both end of a member = Pinned
                                    CiY = 0.0;
                                    CjY = 0.0;
                                    QiY = Pw * bL / 2.0 * Cx;
                                    QjY = Pw * bL / 2.0 * Cx;
                                    M0Y = Pw * bL * bL / 8.0 * Cx;
                                    Mx = -Pw * bL / 2.0 * Cy;
                                }
                                else if (aIy == 1.0 && bIy == 1.0)
                                {
                                    //both end of a member = Fixed
                                    CiY = Pw * bL * bL / 12.0 * Cx;
                                    CjY = Pw * bL * bL / 12.0 * Cx;
                                    QiY = Pw * bL / 2.0 * Cx;
                                    QjY = Pw * bL / 2.0 * Cx;
                                    M0Y = -Pw * bL * bL / 8.0 * Cx;
                                    Mx = -Pw * bL / 2.0 * Cy;
                                }
                                else if (aIy == 0.0 && bIy == 1.0)
                                {
                                    //Start = pin-joint, End = Rigid
                                    CiY = 0.0;
                                    CjY = Pw * bL * bL / 8.0 * Cx;
                                    QiY = 3 * Pw * bL / 8.0 * Cx;
                                    QjY = 5 * Pw * bL / 8.0 * Cx;
                                    M0Y = -9 * Pw * bL * bL / 128.0 * Cx;
                                    Mx = -Pw * bL / 2.0 * Cy;
                                }
                                else if (aIy == 1.0 && bIy == 0.0)
                                {
                                    //Start = Rigid, End = Pin-joint
                                    CiY = Pw * bL * bL / 8.0 * Cx;
                                    CjY = 0.0;
                                    QiY = 5 * Pw * bL / 8.0 * Cx;
                                    QjY = 3 * Pw * bL / 8.0 * Cx;
                                    M0Y = -9 * Pw * bL * bL / 128.0 * Cx;
                                    Mx = -Pw * bL / 2.0 * Cy;
                                }
                                else if (aIy == 0.0 && bIy != 0.0)
                                {
                                    //Start = Pin-joint, End = Semi-Rigid
                                    Mab = Pw * bL * bL / 12.0 * Cx;
                                    Mba = Pw * bL * bL / 12.0 * Cx;
                                    Qab = Pw * bL / 2.0 * Cx;
                                    Qba = Pw * bL / 2.0 * Cx;
                                    M0Y = -Pw * bL * bL / 8.0 * Cx;
                                    Mx = -Pw * bL / 2.0 * Cy;
                                    CiY = 0.0;
                                    // With Pw = -2, bL = 10 and Cx = 0.6, Mab = -10 and the
                                    // numerator is -15. A ratio of 0.5 gives CjY = -10, so QiY =
                                    // -6 - 1 = -7 and QjY = -5.
                                    CjY = (Mba + 0.5 * Mab) / (1 + 3 * data.elements[eI].EIy / (data.elements[eI].kyj * bL));
                                    QiY = Qab - (CiY - CjY) / bL;
                                    QjY = Qba + (CiY - CjY) / bL;
                                }
                                else if (aIy != 0.0 && bIy == 0.0)
                                {
                                    //Start = Semi-Rigid, End = Pin-joint
                                    Mab = Pw * bL * bL / 12.0 * Cx;
                                    Mba = Pw * bL * bL / 12.0 * Cx;
                                    Qab = Pw * bL / 2.0 * Cx;
                                    Qba = Pw * bL / 2.0 * Cx;
                                    M0Y = -Pw * bL * bL / 8.0 * Cx;
                                    Mx = -Pw * bL / 2.0 * Cy;
                                    CiY = (Mab + 0.5 * Mba) / (1 + 3 * data.elements[eI].EIy / (data.elements[eI].kyi * bL));
                                    CjY = 0.0;
                                    QiY = Qab - (CiY - CjY) / bL;
                                    QjY = Qba + (CiY - CjY) / bL;
                                }
                                else
                                {
                                    //Start = Semi-Rigid, End = Semi-Rigid
                                    if (aIy == 1)
                                    {
                                        bT0 = 0;
                                    }
                                    else
                                    {
                                        bT0 = 2 * data.elements[eI].EIy / (data.elements[eI].kyi * bL);
                                    }

                                    if (bIy == 1)
                                    {
                                        bT1 = 0;
                                    }
                                    else
                                    {
                                        bT1 = 2 * data.elements[eI].EIy / (data.elements[eI].kyj * bL);
                                    }

                                    phai = 2 * bT0 + 1;
                                    phaj = 2 * bT1 + 1;
                                    Mab = Pw * bL * bL / 12.0 * Cx;
                                    Mba = Pw * bL * bL / 12.0 * Cx;
                                    Qab = Pw * bL / 2.0 * Cx;
                                    Qba = Pw * bL / 2.0 * Cx;
                                    CiY = -(phaj * Mab - bT1 * Mba) / (phaj * phai - bT1 * bT0);
                                    CjY = -(phai * Mba - bT0 * Mab) / (phai * phaj - bT0 * bT1);
                                    QiY = Qab + (CiY - CjY) / bL;
                                    QjY = Qba - (CiY - CjY) / bL;
                                    M0Y = Pw * bL * bL / 8.0 * Cx;
                                    Mx = -Pw * bL / 2.0 * Cy;
                                }

                                //Reverse Y
                                Pw *= -1;
                                // After the second flip the Z chain sees the original value. With
                                // Pw = 2, bL = 10, Cx = 0.6 and Cy = 0.8, the pinned branch gives
                                // QiZ = 6, M0Z = 15 and Mx = -8.
                                if (aIz == 0.0 && bIz == 0.0)
                                {
                                    //both end of a member = Pinned
                                    CiZ = 0.0;
                                    CjZ = 0.0;
                                    QiZ = Pw * bL / 2.0 * Cx;
                                    QjZ = Pw * bL / 2.0 * Cx;
                                    M0Z = Pw * bL * bL / 8.0 * Cx;
                                    Mx = -Pw * bL / 2.0 * Cy;
                                }
                                else if (aIz == 1.0 && bIz == 1.0)
                                {
                                    //both end of a member = Fixed
                                    CiZ = Pw * bL * bL / 12.0 * Cx;
                                    CjZ = Pw * bL * bL / 12.0 * Cx;
                                    QiZ = Pw * bL / 2.0 * Cx;
                                    QjZ = Pw * bL / 2.0 * Cx;
                                    M0Z = -Pw * bL * bL / 8.0 * Cx;
                                    Mx = -Pw * bL / 2.0 * Cy;
                                }
                                else if (aIz == 0.0 && bIz == 1.0)
                                {
                                    //Start = pin-joint, End = Rigid
                                    CiZ = 0.0;
                                    CjZ = Pw * bL * bL / 8.0 * Cx;
                                    QiZ = 3 * Pw * bL / 8.0 * Cx;
                                    QjZ = 5 * Pw * bL / 8.0 * Cx;
                                    M0Z = -9 * Pw * bL * bL / 128.0 * Cx;
                                    Mx = -Pw * bL / 2.0 * Cy;
                                }
                                else if (aIz == 1.0 && bIz == 0.0)
                                {
                                    //Start = Rigid, End = Pin-joint
                                    CiZ = Pw * bL * bL / 8.0 * Cx;
                                    CjZ = 0.0;
                                    QiZ = 5 * Pw * bL / 8.0 * Cx;
                                    QjZ = 3 * Pw * bL / 8.0 * Cx;
                                    M0Z = -9 * Pw * bL * bL / 128.0 * Cx;
                                    Mx = -Pw * bL / 2.0 * Cy;
                                }
                                else if (aIz == 0.0 && bIz != 0.0)
                                {
                                    //Start = Pin-joint, End = Semi-Rigid
                                    Mab = Pw * bL * bL / 12.0 * Cx;
                                    Mba = Pw * bL * bL / 12.0 * Cx;
                                    Qab = Pw * bL / 2.0 * Cx;
                                    Qba = Pw * bL / 2.0 * Cx;
                                    M0Y = -Pw * bL * bL / 8.0 * Cx;
                                    Mx = -Pw * bL / 2.0 * Cy;
                                    CiZ = 0.0;
                                    // With Pw = 2, bL = 10 and Cx = 0.6, Mab = 10 and the
                                    // numerator is 15. A very stiff kzj gives CjZ = 15, so QiZ =
                                    // 7.5 and QjZ = 4.5.
                                    CjZ = (Mba + 0.5 * Mab) / (1 + 3 * data.elements[eI].EIz / (data.elements[eI].kzj * bL));
                                    QiZ = Qab - (CiZ - CjZ) / bL;
                                    QjZ = Qba + (CiZ - CjZ) / bL;
                                }
                                else if (aIz != 0.0 && bIz == 0.0)
                                {
                                    //Start = Semi-Rigid, End = Pin-joint
                                    Mab = Pw * bL * bL / 12.0 * Cx;
                                    Mba = Pw * bL * bL / 12.0 * Cx;
                                    Qab = Pw * bL / 2.0 * Cx;
                                    Qba = Pw * bL / 2.0 * Cx;
                                    M0Z = -Pw * bL * bL / 8.0 * Cx;
                                    Mx = -Pw * bL / 2.0 * Cy;
                                    CiZ = (Mab + 0.5 * Mba) / (1 + 3 * data.elements[eI].EIz / (data.elements[eI].kzi * bL));
                                    CjZ = 0.0;
                                    QiZ = Qab - (CiZ - CjZ) / bL;
                                    QjZ = Qba + (CiZ - CjZ) / bL;
                                }
                                else
                                {
                                    //Start = Semi-Rigid, End = Semi-Rigid
                                    if (aIz == 1)
                                    {
                                        bT0 = 0;
                                    }
                                    else
                                    {
                                        bT0 = 2 * data.elements[eI].EIz / (data.elements[eI].kzi * bL);
                                    }

                                    if (bIz == 1)
                                    {
                                        bT1 = 0;
                                    }
                                    else
                                    {
                                        bT1 = 2 * data.elements[eI].EIz / (data.elements[eI].kzj * bL);
                                    }

                                    phai = 2 * bT0 + 1;
                                    phaj = 2 * bT1 + 1;
                                    Mab = Pw * bL * bL / 12.0 * Cx;
                                    Mba = Pw * bL * bL / 12.0 * Cx;
                                    Qab = Pw * bL / 2.0 * Cx;
                                    Qba = Pw * bL / 2.0 * Cx;
                                    M0Z = -Pw * bL * bL / 8.0 * Cx;
                                    Mx = -Pw * bL / 2.0 * Cy;
                                    CiZ = (phaj * Mab - bT1 * Mba) / (phaj * phai - bT1 * bT0);
                                    CjZ = (phai * Mba - bT0 * Mab) / (phai * phaj - bT0 * bT1);
                                    QiZ = Qab - (CiZ - CjZ) / bL;
                                    QjZ = Qba + (CiZ - CjZ) / bL;
                                }

                                if (data.elements[eI].RotateAxis == 0)
                                {
                                    // Unrotated: one Z-set record with axis code 1. Entry 0 of the
                                    // force vectors holds -Mx, while the record's scalar Mx
                                    // arguments hold Mx.
                                    CMQ_FFyi[0, 0] = -Mx;
                                    CMQ_FFyi[1, 0] = QiZ;
                                    CMQ_FFyi[2, 0] = 0.0;
                                    Aix = (data.Tcompo[eI].Trans() * CMQ_FFyi);
                                    CMQ_FMzi[0, 0] = 0.0;
                                    CMQ_FMzi[1, 0] = 0.0;
                                    CMQ_FMzi[2, 0] = CiZ;
                                    Vix = (data.Tcompo[eI].Trans() * CMQ_FMzi);
                                    CMQ_FFyj[0, 0] = -Mx;
                                    CMQ_FFyj[1, 0] = QjZ;
                                    CMQ_FFyj[2, 0] = 0.0;
                                    Ajx = (data.Tcompo[eI].Trans() * CMQ_FFyj);
                                    CMQ_FMzj[0, 0] = 0.0;
                                    CMQ_FMzj[1, 0] = 0.0;
                                    CMQ_FMzj[2, 0] = CjZ;
                                    Vjx = (data.Tcompo[eI].Trans() * CMQ_FMzj);
                                    CMQload.Add(new FEM_CMQ(data.Uload[i].LineNumber, 1, CiZ, M0Z, QiZ, Mx, Aix[0, 0], Aix[1, 0], Aix[2, 0], Vix[0, 0], Vix[1, 0], Vix[2, 0], CjZ, QjZ, Mx, Ajx[0, 0], Ajx[1, 0], Ajx[2, 0], Vjx[0, 0], Vjx[1, 0], Vjx[2, 0]));
                                }
                                else
                                {
                                    // Rotated sloped member under dir 4: the Y set with sin(Ra)
                                    // goes first, with -Mx in entry 0 of its force vectors.
                                    double Ra = (data.elements[eI].RotateAxis * Math.PI / 180);
                                    CMQ_FFyi[0, 0] = -Mx;
                                    CMQ_FFyi[1, 0] = 0.0;
                                    CMQ_FFyi[2, 0] = QiY * Math.Sin(Ra);
                                    Aix = (data.Tcompo[eI].Trans() * CMQ_FFyi);
                                    CMQ_FMzi[0, 0] = 0.0;
                                    CMQ_FMzi[1, 0] = CiY * Math.Sin(Ra);
                                    CMQ_FMzi[2, 0] = 0.0;
                                    Vix = (data.Tcompo[eI].Trans() * CMQ_FMzi);
                                    CMQ_FFzi[0, 0] = -Mx;
                                    CMQ_FFzi[1, 0] = 0.0;
                                    CMQ_FFzi[2, 0] = QjY * Math.Sin(Ra);
                                    Tix = (data.Tcompo[eI].Trans() * CMQ_FFzi);
                                    CMQ_FMyi[0, 0] = 0.0;
                                    CMQ_FMyi[1, 0] = CjY * Math.Sin(Ra);
                                    CMQ_FMyi[2, 0] = 0.0;
                                    Tjx = (data.Tcompo[eI].Trans() * CMQ_FMyi);
                                    CMQload.Add(new FEM_CMQ(data.Uload[i].LineNumber, 2, CiY * Math.Sin(Ra), M0Y * Math.Sin(Ra), QiY * Math.Sin(Ra), Mx, Aix[0, 0], Aix[1, 0], Aix[2, 0], Vix[0, 0], Vix[1, 0], Vix[2, 0], CjY * Math.Sin(Ra), QjY * Math.Sin(Ra), Mx, Tix[0, 0], Tix[1, 0], Tix[2, 0], Tjx[0, 0], Tjx[1, 0], Tjx[2, 0]));

                                    //Z-axis
                                    Mx = 0.0;
                                    // Second record: axis code 1, Z-set values times cos(Ra), with
                                    // Mx reset to 0.
                                    CMQ_FFyj[0, 0] = 0.0;
                                    CMQ_FFyj[1, 0] = QiZ * Math.Cos(Ra);
                                    CMQ_FFyj[2, 0] = 0.0;
                                    Ajx = (data.Tcompo[eI].Trans() * CMQ_FFyj);
                                    CMQ_FMzj[0, 0] = 0.0;
                                    CMQ_FMzj[1, 0] = 0.0;
                                    CMQ_FMzj[2, 0] = CiZ * Math.Cos(Ra);
                                    Vjx = (data.Tcompo[eI].Trans() * CMQ_FMzj);
                                    CMQ_FFzj[0, 0] = 0.0;
                                    CMQ_FFzj[1, 0] = QjZ * Math.Cos(Ra);
                                    CMQ_FFzj[2, 0] = 0.0;
                                    CMQ_FMxi = (data.Tcompo[eI].Trans() * CMQ_FFzj);
                                    CMQ_FMyj[0, 0] = 0.0;
                                    CMQ_FMyj[1, 0] = 0.0;
                                    CMQ_FMyj[2, 0] = CjZ * Math.Cos(Ra);
                                    CMQ_FMxj = (data.Tcompo[eI].Trans() * CMQ_FMyj);
                                    CMQload.Add(new FEM_CMQ(data.Uload[i].LineNumber, 1, CiZ * Math.Cos(Ra), M0Z * Math.Cos(Ra), QiZ * Math.Cos(Ra), Mx, Ajx[0, 0], Ajx[1, 0], Ajx[2, 0], Vjx[0, 0], Vjx[1, 0], Vjx[2, 0], CjZ * Math.Cos(Ra), QjZ * Math.Cos(Ra), Mx, CMQ_FMxi[0, 0], CMQ_FMxi[1, 0], CMQ_FMxi[2, 0], CMQ_FMxj[0, 0], CMQ_FMxj[1, 0], CMQ_FMxj[2, 0]));
                                }
                            }
                        }
                        else if (data.Uload[i].dir == 5)
                        {
                            // dir 5 repeats the Pxz block with Pw taken from the load value, and
                            // no sign flips. Ch and Cv are computed first but only read in the
                            // sloped branch.
                            Lxy = Math.Sqrt(UeVx * UeVx + UeVy * UeVy) * dimension;
                            Ch = Lxy / bL; //X/L
                            Cv = UeVz * dimension / bL; //Y/L

                            //just vertical member
                            if (Math.Abs(UeVx) < tol && Math.Abs(UeVy) < tol)
                            {
                                // Vertical member: only Mx is produced, Pw·bL/2, which is 7.5 for
                                // Pw = 3 and bL = 5.
                                Mx = Pw * bL / 2.0;
                                CMQ_FFyi[0, 0] = Mx;
                                CMQ_FFyi[1, 0] = 0.0;
                                CMQ_FFyi[2, 0] = 0.0;
                                Aix = (data.Tcompo[eI].Trans() * CMQ_FFyi);
                                CMQ_FMzi[0, 0] = 0.0;
                                CMQ_FMzi[1, 0] = 0.0;
                                CMQ_FMzi[2, 0] = 0.0;
                                Vix = (data.Tcompo[eI].Trans() * CMQ_FMzi);
                                // This is one record with axis code 2, with zero bending values
                                // and the same I-end triples in both end slots.
                                CMQload.Add(new FEM_CMQ(data.Uload[i].LineNumber, 2, 0.0, 0.0, 0.0, Mx, Aix[0, 0], Aix[1, 0], Aix[2, 0], Vix[0, 0], Vix[1, 0], Vix[2, 0], 0.0, 0.0, Mx, Aix[0, 0], Aix[1, 0], Aix[2, 0], Vix[0, 0], Vix[1, 0], Vix[2, 0]));
                            }
                            //member with slopes
                            else
                            {
                                // With Pw = 3, bL = 5, Ch = 0.6 and Cv = 0.8, the pinned branch
                                // gives QiY = 4.5, M0Y = 5.625 and Mx = 6.
                                if (aIy == 0.0 && bIy == 0.0)
                                {
                                    //both end of a member = Pinned
                                    CiY = 0.0;
                                    CjY = 0.0;
                                    QiY = Pw * bL / 2.0 * Ch;
                                    QjY = Pw * bL / 2.0 * Ch;
                                    M0Y = Pw * bL * bL / 8.0 * Ch;
                                    Mx = Pw * bL / 2.0 * Cv;
                                }
                                else if (aIy == 1.0 && bIy == 1.0)
                                {
                                    //both end of a member = Fixed
                                    CiY = -Pw * bL * bL / 12.0 * Ch;
                                    CjY = -Pw * bL * bL / 12.0 * Ch;
                                    QiY = Pw * bL / 2.0 * Ch;
                                    QjY = Pw * bL / 2.0 * Ch;
                                    M0Y = Pw * bL * bL / 8.0 * Ch;
                                    Mx = Pw * bL / 2.0 * Cv;
                                }
                                else if (aIy == 0.0 && bIy == 1.0)
                                {
                                    //Start = pin-joint, End = Rigid
                                    CiY = 0.0;
                                    CjY = -Pw * bL * bL / 8.0 * Ch;
                                    QiY = 3 * Pw * bL / 8.0 * Ch;
                                    QjY = 5 * Pw * bL / 8.0 * Ch;
                                    M0Y = 9 * Pw * bL * bL / 128.0 * Ch;
                                    Mx = Pw * bL / 2.0 * Cv;
                                }
                                else if (aIy == 1.0 && bIy == 0.0)
                                {
                                    //Start = Rigid, End = Pin-joint
                                    CiY = -Pw * bL * bL / 8.0 * Ch;
                                    CjY = 0.0;
                                    QiY = 5 * Pw * bL / 8.0 * Ch;
                                    QjY = 3 * Pw * bL / 8.0 * Ch;
                                    M0Y = 9 * Pw * bL * bL / 128.0 * Ch;
                                    Mx = Pw * bL / 2.0 * Cv;
                                }
                                else if (aIy == 0.0 && bIy != 0.0)
                                {
                                    //Start = Pin-joint, End = Semi-Rigid
                                    Mab = Pw * bL * bL / 12.0 * Ch;
                                    Mba = Pw * bL * bL / 12.0 * Ch;
                                    Qab = Pw * bL / 2.0 * Ch;
                                    Qba = Pw * bL / 2.0 * Ch;
                                    M0Y = Pw * bL * bL / 8.0 * Ch;
                                    Mx = Pw * bL / 2.0 * Cv;
                                    CiY = 0.0;
                                    // With the same numbers, Mab = 3.75 and the numerator is
                                    // 5.625. A ratio of 0.5 gives CjY = 3.75, so QiY = 4.5 + 0.75
                                    // = 5.25 and QjY = 3.75.
                                    CjY = (Mba + 0.5 * Mab) / (1 + 3 * data.elements[eI].EIy / (data.elements[eI].kyj * bL));
                                    QiY = Qab - (CiY - CjY) / bL;
                                    QjY = Qba + (CiY - CjY) / bL;
                                }
                                else if (aIy != 0.0 && bIy == 0.0)
                                {
                                    //Start = Semi-Rigid, End = Pin-joint
                                    Mab = Pw * bL * bL / 12.0 * Ch;
                                    Mba = Pw * bL * bL / 12.0 * Ch;
                                    Qab = Pw * bL / 2.0 * Ch;
                                    Qba = Pw * bL / 2.0 * Ch;
                                    M0Y = Pw * bL * bL / 8.0 * Ch;
                                    Mx = Pw * bL / 2.0 * Cv;
                                    CiY = (Mab + 0.5 * Mba) / (1 + 3 * data.elements[eI].EIy / (data.elements[eI].kyi * bL));
                                    CjY = 0.0;
                                    QiY = Qab - (CiY - CjY) / bL;
                                    QjY = Qba + (CiY - CjY) / bL;
                                }
                                else
                                {
                                    //Start = Semi-Rigid, End = Semi-Rigid
                                    if (aIy == 1)
                                    {
                                        bT0 = 0;
                                    }
                                    else
                                    {
                                        bT0 = 2 * data.elements[eI].EIy / (data.elements[eI].kyi * bL);
                                    }

                                    if (bIy == 1)
                                    {
                                        bT1 = 0;
                                    }
                                    else
                                    {
                                        bT1 = 2 * data.elements[eI].EIy / (data.elements[eI].kyj * bL);
                                    }

                                    phai = 2 * bT0 + 1;
                                    phaj = 2 * bT1 + 1;
                                    Mab = Pw * bL * bL / 12.0 * Ch;
                                    Mba = Pw * bL * bL / 12.0 * Ch;
                                    Qab = Pw * bL / 2.0 * Ch;
                                    Qba = Pw * bL / 2.0 * Ch;
                                    CiY = -(phaj * Mab - bT1 * Mba) / (phaj * phai - bT1 * bT0);
                                    CjY = -(phai * Mba - bT0 * Mab) / (phai * phaj - bT0 * bT1);
                                    QiY = Qab + (CiY - CjY) / bL;
                                    QjY = Qba - (CiY - CjY) / bL;
                                    M0Y = Pw * bL * bL / 8.0 * Ch;
                                    Mx = Pw * bL / 2.0 * Cv;
                                }

                                // The Z chain uses the same Pw and sets Mx to -Pw·bL/2·Cv, so with
                                // the example numbers Mx ends at -6.
                                if (aIz == 0.0 && bIz == 0.0)
                                {
                                    //both end of a member = Pinned
                                    CiZ = 0.0;
                                    CjZ = 0.0;
                                    QiZ = Pw * bL / 2.0 * Ch;
                                    QjZ = Pw * bL / 2.0 * Ch;
                                    M0Z = -Pw * bL * bL / 8.0 * Ch;
                                    Mx = -Pw * bL / 2.0 * Cv;
                                }
                                else if (aIz == 1.0 && bIz == 1.0)
                                {
                                    //both end of a member = Fixed
                                    CiZ = Pw * bL * bL / 12.0 * Ch;
                                    CjZ = Pw * bL * bL / 12.0 * Ch;
                                    QiZ = Pw * bL / 2.0 * Ch;
                                    QjZ = Pw * bL / 2.0 * Ch;
                                    M0Z = -Pw * bL * bL / 8.0 * Ch;
                                    Mx = -Pw * bL / 2.0 * Cv;
                                }
                                else if (aIz == 0.0 && bIz == 1.0)
                                {
                                    //Start = pin-joint, End = Rigid
                                    CiZ = 0.0;
                                    CjZ = Pw * bL * bL / 8.0 * Ch;
                                    QiZ = 3 * Pw * bL / 8.0 * Ch;
                                    QjZ = 5 * Pw * bL / 8.0 * Ch;
                                    M0Z = -9 * Pw * bL * bL / 128.0 * Ch;
                                    Mx = -Pw * bL / 2.0 * Cv;
                                }
                                else if (aIz == 1.0 && bIz == 0.0)
                                {
                                    //Start = Rigid, End = Pin-joint
                                    CiZ = Pw * bL * bL / 8.0 * Ch;
                                    CjZ = 0.0;
                                    QiZ = 5 * Pw * bL / 8.0 * Ch;
                                    QjZ = 3 * Pw * bL / 8.0 * Ch;
                                    M0Z = -9 * Pw * bL * bL / 128.0 * Ch;
                                    Mx = -Pw * bL / 2.0 * Cv;
                                }
                                else if (aIz == 0.0 && bIz != 0.0)
                                {
                                    //Start = Pin-joint, End = Semi-Rigid
                                    Mab = Pw * bL * bL / 12.0 * Ch;
                                    Mba = Pw * bL * bL / 12.0 * Ch;
                                    Qab = Pw * bL / 2.0 * Ch;
                                    Qba = Pw * bL / 2.0 * Ch;
                                    M0Y = -Pw * bL * bL / 8.0 * Ch;
                                    Mx = -Pw * bL / 2.0 * Cv;
                                    CiZ = 0.0;
                                    // With Mab = 3.75 and a very stiff kzj, CjZ = 5.625, so QiZ =
                                    // 4.5 + 1.125 = 5.625 and QjZ = 3.375.
                                    CjZ = (Mba + 0.5 * Mab) / (1 + 3 * data.elements[eI].EIz / (data.elements[eI].kzj * bL));
                                    QiZ = Qab - (CiZ - CjZ) / bL;
                                    QjZ = Qba + (CiZ - CjZ) / bL;
                                }
                                else if (aIz != 0.0 && bIz == 0.0)
                                {
                                    //Start = Semi-Rigid, End = Pin-joint
                                    Mab = Pw * bL * bL / 12.0 * Ch;
                                    Mba = Pw * bL * bL / 12.0 * Ch;
                                    Qab = Pw * bL / 2.0 * Ch;
                                    Qba = Pw * bL / 2.0 * Ch;
                                    M0Z = -Pw * bL * bL / 8.0 * Ch;
                                    Mx = -Pw * bL / 2.0 * Cv;
                                    CiZ = (Mab + 0.5 * Mba) / (1 + 3 * data.elements[eI].EIz / (data.elements[eI].kzi * bL));
                                    CjZ = 0.0;
                                    QiZ = Qab - (CiZ - CjZ) / bL;
                                    QjZ = Qba + (CiZ - CjZ) / bL;
                                }
                                else
                                {
                                    //Start = Semi-Rigid, End = Semi-Rigid
                                    if (aIz == 1)
                                    {
                                        bT0 = 0;
                                    }
                                    else
                                    {
                                        bT0 = 2 * data.elements[eI].EIz / (data.elements[eI].kzi * bL);
                                    }

                                    if (bIz == 1)
                                    {
                                        bT1 = 0;
                                    }
                                    else
                                    {
                                        bT1 = 2 * data.elements[eI].EIz / (data.elements[eI].kzj * bL);
                                    }

                                    phai = 2 * bT0 + 1;
                                    phaj = 2 * bT1 + 1;
                                    Mab = Pw * bL * bL / 12.0 * Ch;
                                    Mba = Pw * bL * bL / 12.0 * Ch;
                                    Qab = Pw * bL / 2.0 * Ch;
                                    Qba = Pw * bL / 2.0 * Ch;
                                    CiZ = (phaj * Mab - bT1 * Mba) / (phaj * phai - bT1 * bT0);
                                    CjZ = (phai * Mba - bT0 * Mab) / (phai * phaj - bT0 * bT1);
                                    QiZ = Qab - (CiZ - CjZ) / bL;
                                    QjZ = Qba + (CiZ - CjZ) / bL;
                                    M0Z = -Pw * bL * bL / 8.0 * Ch;
                                    Mx = -Pw * bL / 2.0 * Cv;
                                }

                                // Unrotated: one Y-set record with axis code 2 and the Z-chain Mx
                                // in entry 0 of both force vectors.
                                if (data.elements[eI].RotateAxis == 0)
                                {
                                    CMQ_FFyi[0, 0] = Mx;
                                    CMQ_FFyi[1, 0] = 0.0;
                                    CMQ_FFyi[2, 0] = QiY;
                                    Aix = (data.Tcompo[eI].Trans() * CMQ_FFyi);
                                    CMQ_FMzi[0, 0] = 0.0;
                                    CMQ_FMzi[1, 0] = CiY;
                                    CMQ_FMzi[2, 0] = 0.0;
                                    Vix = (data.Tcompo[eI].Trans() * CMQ_FMzi);
                                    CMQ_FFyj[0, 0] = Mx;
                                    CMQ_FFyj[1, 0] = 0.0;
                                    CMQ_FFyj[2, 0] = QjY;
                                    Ajx = (data.Tcompo[eI].Trans() * CMQ_FFyj);
                                    CMQ_FMzj[0, 0] = 0.0;
                                    CMQ_FMzj[1, 0] = CjY;
                                    CMQ_FMzj[2, 0] = 0.0;
                                    Vjx = (data.Tcompo[eI].Trans() * CMQ_FMzj);
                                    CMQload.Add(new FEM_CMQ(data.Uload[i].LineNumber, 2, CiY, M0Y, QiY, Mx, Aix[0, 0], Aix[1, 0], Aix[2, 0], Vix[0, 0], Vix[1, 0], Vix[2, 0], CjY, QjY, Mx, Ajx[0, 0], Ajx[1, 0], Ajx[2, 0], Vjx[0, 0], Vjx[1, 0], Vjx[2, 0]));
                                }
                                else
                                {
                                    // Rotated: the Y set with cos(Ra) goes first, then the Z set
                                    // with sin(Ra), as in the Pxz gravity block.
                                    double Ra = (data.elements[eI].RotateAxis * Math.PI / 180);
                                    CMQ_FFyi[0, 0] = Mx;
                                    CMQ_FFyi[1, 0] = 0.0;
                                    CMQ_FFyi[2, 0] = QiY * Math.Cos(Ra);
                                    Aix = (data.Tcompo[eI].Trans() * CMQ_FFyi);
                                    CMQ_FMzi[0, 0] = 0.0;
                                    CMQ_FMzi[1, 0] = CiY * Math.Cos(Ra);
                                    CMQ_FMzi[2, 0] = 0.0;
                                    Vix = (data.Tcompo[eI].Trans() * CMQ_FMzi);
                                    CMQ_FFzi[0, 0] = Mx;
                                    CMQ_FFzi[1, 0] = 0.0;
                                    CMQ_FFzi[2, 0] = QjY * Math.Cos(Ra);
                                    Tix = (data.Tcompo[eI].Trans() * CMQ_FFzi);
                                    CMQ_FMyi[0, 0] = 0.0;
                                    CMQ_FMyi[1, 0] = CjY * Math.Cos(Ra);
                                    CMQ_FMyi[2, 0] = 0.0;
                                    Tjx = (data.Tcompo[eI].Trans() * CMQ_FMyi);
                                    CMQload.Add(new FEM_CMQ(data.Uload[i].LineNumber, 2, CiY * Math.Cos(Ra), M0Y * Math.Cos(Ra), QiY * Math.Cos(Ra), Mx, Aix[0, 0], Aix[1, 0], Aix[2, 0], Vix[0, 0], Vix[1, 0], Vix[2, 0], CjY * Math.Cos(Ra), QjY * Math.Cos(Ra), Mx, Tix[0, 0], Tix[1, 0], Tix[2, 0], Tjx[0, 0], Tjx[1, 0], Tjx[2, 0]));

                                    //Z-axis
                                    Mx = 0.0;
                                    // Mx has been reset to 0, so the Z-set record carries only its
                                    // sin(Ra)-scaled shear and moment.
                                    CMQ_FFyj[0, 0] = 0.0;
                                    CMQ_FFyj[1, 0] = QiZ * Math.Sin(Ra);
                                    CMQ_FFyj[2, 0] = 0.0;
                                    Ajx = (data.Tcompo[eI].Trans() * CMQ_FFyj);
                                    CMQ_FMzj[0, 0] = 0.0;
                                    CMQ_FMzj[1, 0] = 0.0;
                                    CMQ_FMzj[2, 0] = CiZ * Math.Sin(Ra);
                                    Vjx = (data.Tcompo[eI].Trans() * CMQ_FMzj);
                                    CMQ_FFzj[0, 0] = 0.0;
                                    CMQ_FFzj[1, 0] = QjZ * Math.Sin(Ra);
                                    CMQ_FFzj[2, 0] = 0.0;
                                    CMQ_FMxi = (data.Tcompo[eI].Trans() * CMQ_FFzj);
                                    CMQ_FMyj[0, 0] = 0.0;
                                    CMQ_FMyj[1, 0] = 0.0;
                                    CMQ_FMyj[2, 0] = CjZ * Math.Sin(Ra);
                                    CMQ_FMxj = (data.Tcompo[eI].Trans() * CMQ_FMyj);
                                    // This is the last append in the method. After both regions,
                                    // CMQload holds the records in the order the load, case and
                                    // element loops produced them.
                                    CMQload.Add(new FEM_CMQ(data.Uload[i].LineNumber, 1, CiZ * Math.Sin(Ra), M0Z * Math.Sin(Ra), QiZ * Math.Sin(Ra), Mx, Ajx[0, 0], Ajx[1, 0], Ajx[2, 0], Vjx[0, 0], Vjx[1, 0], Vjx[2, 0], CjZ * Math.Sin(Ra), QjZ * Math.Sin(Ra), Mx, CMQ_FMxi[0, 0], CMQ_FMxi[1, 0], CMQ_FMxi[2, 0], CMQ_FMxj[0, 0], CMQ_FMxj[1, 0], CMQ_FMxj[2, 0]));
                                }
                            }
                        }
                    }
                }
            }
            #endregion
        }
    }
}

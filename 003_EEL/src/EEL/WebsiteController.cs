/*
 * Opens documentation pages when component menu items are clicked. Static strings hold the page
 * addresses, two of them composed from IndexPageURL during type initialisation. Four Open methods
 * start a process on a composed address, and each click handler forwards a fixed anchor name to
 * one of them with a signature matching EventHandler, so components can hand it straight to
 * Menu_AppendItem. Component help anchors go to the component index page; list anchors go to the
 * setting list page.
 */
using System;
using System.Windows.Forms;
using Rhino;
using Rhino.Geometry;
using System.Diagnostics;

namespace EEL
{
    /// <summary>
    /// Has only static members; components reach it through its handler methods.
    /// </summary>
    public class WebsiteController
    {
        /// <summary>
        /// Static initialisers run in textual order, so IndexPageURL and vertionNumber must stay
        /// declared above the fields built from them. The composites are computed once, so
        /// reassigning these public fields later does not change them.
        /// </summary>
        public static string vertionNumber = "110";
        public static string IndexPageURL = "http://eel.docs.example/";
        /// <summary>
        /// Composed as IndexPageURL, then a path segment with vertionNumber appended, then a
        /// trailing slash.
        /// </summary>
        public static string ComponentIndexPageURL = IndexPageURL + "/eel-component-index" + vertionNumber + "/";
        public static string SettingListPageURL = IndexPageURL + "/eel-setting-list/";


        //Open webpage
        public static void OpenIndexPage()
        {
            // Each Open method passes its string straight to Process.Start and catches nothing, so
            // a failure to launch propagates to the click that triggered it.
            Process.Start(IndexPageURL);
        }

        public static void OpenComponentIndexPage()
        {
            Process.Start(ComponentIndexPageURL);
        }

        public static void OpenComponentHelp(string pageName)
        {
            // The page name goes after a slash; every caller passes a name starting with '#',
            // which makes it a URI fragment, so each help link opens the same index page at a
            // different anchor.
            Process.Start(ComponentIndexPageURL + "/" + pageName);
        }

        public static void OpenSettingListPage(string listName)
        {
            // List pages follow the same pattern: SettingListPageURL, a slash, then a '#'-prefixed
            // list anchor.
            Process.Start(SettingListPageURL + "/" + listName);
        }

        //When the menu item is clicked
        public static void OpenWebSiteMenu_OnClick(object sender, EventArgs e)
        {
            // Handlers ignore sender and e; their only job is choosing which page to open.
            OpenIndexPage();
        }

        public static void OpenComponentIndexMenu_OnClick(object sender, EventArgs e)
        {
            OpenComponentIndexPage();
        }

        public static void OpenBeamElementComponentHelpMenu_Onclick(object sender, EventArgs e)
        {
            // Help handlers differ only in the anchor string they pass; components pick one by
            // referencing the handler in Menu_AppendItem.
            OpenComponentHelp("#BeamElement");
        }
        public static void OpenMeshElementComponentHelpMenu_Onclick(object sender, EventArgs e)
        {
            OpenComponentHelp("#MeshElement");
        }
        public static void OpenSpringElementComponentHelpMenu_Onclick(object sender, EventArgs e)
        {
            OpenComponentHelp("#SpringElement");
        }
        public static void OpenWallSlabElementComponentHelpMenu_Onclick(object sender, EventArgs e)
        {
            // Referenced by the wall/slab element component's menu.
            OpenComponentHelp("#WallSlabElement");
        }
        public static void OpenJointElementComponentHelpMenu_Onclick(object sender, EventArgs e)
        {
            OpenComponentHelp("#JointElement");
        }
        public static void OpenBoundaryComponentHelpMenu_Onclick(object sender, EventArgs e)
        {
            OpenComponentHelp("#Boundary");
        }
        public static void OpenFinishingComponentHelpMenu_Onclick(object sender, EventArgs e)
        {
            OpenComponentHelp("#Finishing");
        }
        public static void OpenJointStiffnessComponentHelpMenu_Onclick(object sender, EventArgs e)
        {
            OpenComponentHelp("#JointStiffness");
        }
        public static void OpenSectionDefinitionComponentHelpMenu_Onclick(object sender, EventArgs e)
        {
            OpenComponentHelp("#SectionDefinition");
        }
        public static void OpenMaterialDefinitionComponentHelpMenu_Onclick(object sender, EventArgs e)
        {
            // Referenced by the material definition component's menu.
            OpenComponentHelp("#MaterialDefinition");
        }
        public static void OpenPointLoadComponentHelpMenu_Onclick(object sender, EventArgs e)
        {
            OpenComponentHelp("#PointLoad");
        }
        public static void OpenUniLoadComponentHelpMenu_Onclick(object sender, EventArgs e)
        {
            OpenComponentHelp("#UniLoad");
        }
        public static void OpenPressureLoadComponentHelpMenu_Onclick(object sender, EventArgs e)
        {
            OpenComponentHelp("#PressureLoad");
        }
        public static void OpenFloorLoadComponentHelpMenu_Onclick(object sender, EventArgs e)
        {
            OpenComponentHelp("#FloorLoad");
        }
        public static void OpenGravityLoadComponentHelpMenu_Onclick(object sender, EventArgs e)
        {
            OpenComponentHelp("#GravityLoad");
        }
        public static void OpenSteelJointDisplayComponentHelpMenu_Onclick(object sender, EventArgs e)
        {
            OpenComponentHelp("#SteelJointDisplay");
        }
        public static void OpenSteelJointAssembleComponentHelpMenu_Onclick(object sender, EventArgs e)
        {
            OpenComponentHelp("#SteelJointAssemble");
        }
        public static void OpenRCBeamSectionComponentHelpMenu_Onclick(object sender, EventArgs e)
        {
            OpenComponentHelp("#RCBeamSection");
        }
        public static void OpenRCColumnSectionComponentHelpMenu_Onclick(object sender, EventArgs e)
        {
            OpenComponentHelp("#RCColumnSection");
        }
        public static void OpenRCSlabWallSectionComponentHelpMenu_Onclick(object sender, EventArgs e)
        {
            OpenComponentHelp("#RCSlabWallSection");
        }
        public static void OpenRCSteelBarAssembleComponentHelpMenu_Onclick(object sender, EventArgs e)
        {
            OpenComponentHelp("#RCSteelBarAssemble");
        }
        public static void OpenSolverComponentHelpMenu_Onclick(object sender, EventArgs e)
        {
            OpenComponentHelp("#Solver");
        }
        public static void OpenSectionCalculationComponentHelpMenu_Onclick(object sender, EventArgs e)
        {
            OpenComponentHelp("#SectionCalculation");
        }
        public static void OpenShellSolverComponentHelpMenu_Onclick(object sender, EventArgs e)
        {
            OpenComponentHelp("#ShellSolver");
        }
        public static void OpenDeleteDuplicateLinesComponentHelpMenu_Onclick(object sender, EventArgs e)
        {
            OpenComponentHelp("#DeleteDuplicateLines");
        }
        public static void OpenDeleteDuplicatePointsComponentHelpMenu_Onclick(object sender, EventArgs e)
        {
            OpenComponentHelp("#DeleteDuplicatePoints");
        }
        public static void OpenSelectLinesComponentHelpMenu_Onclick(object sender, EventArgs e)
        {
            OpenComponentHelp("#SelectLines");
        }
        public static void OpenSelectPointsComponentHelpMenu_Onclick(object sender, EventArgs e)
        {
            OpenComponentHelp("#SelectPoints");
        }
        public static void OpenSS7ConverterComponentHelpMenu_Onclick(object sender, EventArgs e)
        {
            OpenComponentHelp("#SS7Converter");
        }
        public static void OpenSectionDisplayComponentHelpMenu_Onclick(object sender, EventArgs e)
        {
            OpenComponentHelp("#SectionDisplay");
        }
        public static void OpenAssembleComponentHelpMenu_Onclick(object sender, EventArgs e)
        {
            OpenComponentHelp("#Assemble");
        }
        public static void OpenExportComponentHelpMenu_Onclick(object sender, EventArgs e)
        {
            OpenComponentHelp("#Export");
        }
        public static void OpenFilterComponentHelpMenu_Onclick(object sender, EventArgs e)
        {
            OpenComponentHelp("#Filter");
        }
        public static void OpenModelViewComponentHelpMenu_Onclick(object sender, EventArgs e)
        {
            OpenComponentHelp("#ModelView");
        }
        public static void OpenSolverViewComponentHelpMenu_Onclick(object sender, EventArgs e)
        {
            OpenComponentHelp("#SolverView");
        }

        /// <summary>
        /// List-page handlers open anchors on the setting list page; the material component's menu
        /// uses the MaterialList handler and the wall component's menu the WallList handler.
        /// </summary>
        public static void OpenSectionListPageMenu_Onclick(object sender, EventArgs e)
        {
            OpenSettingListPage("#SectionList");
        }

        public static void OpenThickListPageMenu_Onclick(object sender, EventArgs e)
        {
            OpenSettingListPage("#ThickList");
        }

        public static void OpenMaterialListPageMenu_Onclick(object sender, EventArgs e)
        {
            OpenSettingListPage("#MaterialList");
        }

        public static void OpenWallListPageMenu_Onclick(object sender, EventArgs e)
        {
            OpenSettingListPage("#WallList");
        }
        public static void OpenJointListPageMenu_Onclick(object sender, EventArgs e)
        {
            OpenSettingListPage("#JointList");
        }
        public static void OpenFloorLoadListPageMenu_Onclick(object sender, EventArgs e)
        {
            OpenSettingListPage("#FloorLoadList");
        }
    }
}

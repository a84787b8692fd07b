namespace MgtImporter.Material
{
    /// <summary>
    /// Japanese structural steel grade designations, kept in the declared order; the comments name
    /// each standard's product kind.
    /// </summary>
    enum SteelGrade
    {
        SS400,  //一般構造用圧延鋼材
        SS490,  //一般構造用圧延鋼材　
        SN400,  //建築構造用圧延鋼材　溶接性向上
        SN490,  //建築構造用圧延鋼材　溶接性向上　
        STK400, //一般構造用炭素鋼鋼管
        STK490, //一般構造用炭素鋼鋼管　
        STKN400,    //建築構造用炭素鋼鋼管
        STKN490,    //建築構造用炭素鋼鋼管　
        STKR400, //一般構造用角形鋼管
        STKR490, //一般構造用角形鋼管　
        BCR295, //建築構造用冷間ロール成形角形鋼管
        BCP235, //建築構造用冷間プレス成形角形鋼管
        BCP325  //建築構造用冷間プレス成形角形鋼管　
    }
}

using System.IO.Compression;
using System.Text;
using System.Windows.Controls;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using Microsoft.Win32;
using Word = Microsoft.Office.Interop.Word;
namespace azm
{
    [global::System.Runtime.InteropServices.StructLayoutAttribute(global::System.Runtime.InteropServices.LayoutKind.Auto, CharSet = global::System.Runtime.InteropServices.CharSet.Auto)]
    internal partial class ben
    {
        internal static byte[] dkn;
        internal static string[] dko;
        private static string dkp(int index, int offset, int length)
        {
            string value = global::System.Text.Encoding.UTF8.GetString(dkn, offset, length);
            dko[index] = value;
            return value;
        }
        public static string A()
        {
            return dko[0] ?? dkp(0, 0, 16);
        }
        public static string a()
        {
            return dko[1] ?? dkp(1, 16, 6);
        }
        public static string B()
        {
            return dko[2] ?? dkp(2, 22, 26);
        }
        public static string b()
        {
            return dko[3] ?? dkp(3, 48, 12);
        }
        public static string C()
        {
            return dko[4] ?? dkp(4, 60, 12);
        }
        public static string c()
        {
            return dko[5] ?? dkp(5, 72, 3);
        }
        public static string D()
        {
            return dko[6] ?? dkp(6, 75, 11);
        }
        public static string d()
        {
            return dko[7] ?? dkp(7, 86, 11);
        }
        public static string E()
        {
            return dko[8] ?? dkp(8, 97, 11);
        }
        public static string e()
        {
            return dko[9] ?? dkp(9, 108, 9);
        }
        public static string F()
        {
            return dko[10] ?? dkp(10, 117, 12);
        }
        public static string f()
        {
            return dko[11] ?? dkp(11, 129, 4);
        }
        public static string G()
        {
            return dko[12] ?? dkp(12, 133, 15);
        }
        public static string g()
        {
            return dko[13] ?? dkp(13, 148, 5);
        }
        public static string H()
        {
            return dko[14] ?? dkp(14, 153, 3);
        }
        public static string h()
        {
            return dko[15] ?? dkp(15, 156, 11);
        }
        public static string I()
        {
            return dko[16] ?? dkp(16, 167, 10);
        }
        public static string i()
        {
            return dko[17] ?? dkp(17, 177, 12);
        }
        public static string J()
        {
            return dko[18] ?? dkp(18, 189, 1552);
        }
        public static string j()
        {
            return dko[19] ?? dkp(19, 1741, 13);
        }
        public static string K()
        {
            return dko[20] ?? dkp(20, 1754, 20);
        }
        public static string k()
        {
            return dko[21] ?? dkp(21, 1774, 17);
        }
        public static string L()
        {
            return dko[22] ?? dkp(22, 1791, 20);
        }
        public static string l()
        {
            return dko[23] ?? dkp(23, 1811, 24);
        }
        public static string M()
        {
            return dko[24] ?? dkp(24, 1835, 22);
        }
        public static string m()
        {
            return dko[25] ?? dkp(25, 1857, 23);
        }
        public static string N()
        {
            return dko[26] ?? dkp(26, 1880, 35);
        }
        public static string n()
        {
            return dko[27] ?? dkp(27, 1915, 22);
        }
        public static string O()
        {
            return dko[28] ?? dkp(28, 1937, 27);
        }
        public static string o()
        {
            return dko[29] ?? dkp(29, 1964, 23);
        }
        public static string P()
        {
            return dko[30] ?? dkp(30, 1987, 27);
        }
        public static string p()
        {
            return dko[31] ?? dkp(31, 2014, 28);
        }
        public static string Q()
        {
            return dko[32] ?? dkp(32, 2042, 25);
        }
        public static string q()
        {
            return dko[33] ?? dkp(33, 2067, 4);
        }
        public static string R()
        {
            return dko[34] ?? dkp(34, 2071, 30);
        }
        public static string r()
        {
            return dko[35] ?? dkp(35, 2101, 39);
        }
        public static string S()
        {
            return dko[36] ?? dkp(36, 2140, 38);
        }
        public static string s()
        {
            return dko[37] ?? dkp(37, 2178, 41);
        }
        public static string T()
        {
            return dko[38] ?? dkp(38, 2219, 26);
        }
        public static string t()
        {
            return dko[39] ?? dkp(39, 2245, 18);
        }
        public static string U()
        {
            return dko[40] ?? dkp(40, 2263, 1);
        }
        public static string u()
        {
            return dko[41] ?? dkp(41, 2264, 1);
        }
        public static string V()
        {
            return dko[42] ?? dkp(42, 2265, 6);
        }
        public static string v()
        {
            return dko[43] ?? dkp(43, 2271, 6);
        }
        public static string W()
        {
            return dko[44] ?? dkp(44, 2277, 22);
        }
        public static string w()
        {
            return dko[45] ?? dkp(45, 2299, 17);
        }
        public static string X()
        {
            return dko[46] ?? dkp(46, 2316, 57);
        }
        public static string x()
        {
            return dko[47] ?? dkp(47, 2373, 5);
        }
        public static string Y()
        {
            return dko[48] ?? dkp(48, 2378, 43);
        }
        public static string y()
        {
            return dko[49] ?? dkp(49, 2421, 26);
        }
        public static string Z()
        {
            return dko[50] ?? dkp(50, 2447, 82);
        }
        public static string z()
        {
            return dko[51] ?? dkp(51, 2529, 60);
        }
        public static string aA()
        {
            return dko[52] ?? dkp(52, 2589, 6);
        }
        public static string aa()
        {
            return dko[53] ?? dkp(53, 2595, 2);
        }
        public static string aB()
        {
            return dko[54] ?? dkp(54, 2597, 42);
        }
        public static string ab()
        {
            return dko[55] ?? dkp(55, 2639, 12);
        }
        public static string aC()
        {
            return dko[56] ?? dkp(56, 2651, 30);
        }
        public static string ac()
        {
            return dko[57] ?? dkp(57, 2681, 27);
        }
        public static string aD()
        {
            return dko[58] ?? dkp(58, 2708, 60);
        }
        public static string ad()
        {
            return dko[59] ?? dkp(59, 2768, 139);
        }
        public static string aE()
        {
            return dko[60] ?? dkp(60, 2907, 32);
        }
        public static string ae()
        {
            return dko[61] ?? dkp(61, 2939, 83);
        }
        public static string aF()
        {
            return dko[62] ?? dkp(62, 3022, 15);
        }
        public static string af()
        {
            return dko[63] ?? dkp(63, 3037, 64);
        }
        public static string aG()
        {
            return dko[64] ?? dkp(64, 3101, 39);
        }
        public static string ag()
        {
            return dko[65] ?? dkp(65, 3140, 106);
        }
        public static string aH()
        {
            return dko[66] ?? dkp(66, 3246, 31);
        }
        public static string ah()
        {
            return dko[67] ?? dkp(67, 3277, 10);
        }
        public static string aI()
        {
            return dko[68] ?? dkp(68, 3287, 39);
        }
        public static string ai()
        {
            return dko[69] ?? dkp(69, 3326, 34);
        }
        public static string aJ()
        {
            return dko[70] ?? dkp(70, 3360, 33);
        }
        public static string aj()
        {
            return dko[71] ?? dkp(71, 3393, 33);
        }
        public static string aK()
        {
            return dko[72] ?? dkp(72, 3426, 0);
        }
        public static string ak()
        {
            return dko[73] ?? dkp(73, 3426, 71);
        }
        public static string aL()
        {
            return dko[74] ?? dkp(74, 3497, 10);
        }
        public static string al()
        {
            return dko[75] ?? dkp(75, 3507, 10);
        }
        public static string aM()
        {
            return dko[76] ?? dkp(76, 3517, 70);
        }
        public static string am()
        {
            return dko[77] ?? dkp(77, 3587, 67);
        }
        public static string aN()
        {
            return dko[78] ?? dkp(78, 3654, 302);
        }
        public static string an()
        {
            return dko[79] ?? dkp(79, 3956, 304);
        }
        public static string aO()
        {
            return dko[80] ?? dkp(80, 4260, 274);
        }
        public static string ao()
        {
            return dko[81] ?? dkp(81, 4534, 280);
        }
        public static string aP()
        {
            return dko[82] ?? dkp(82, 4814, 16);
        }
        public static string ap()
        {
            return dko[83] ?? dkp(83, 4830, 64);
        }
        public static string aQ()
        {
            return dko[84] ?? dkp(84, 4894, 315);
        }
        public static string aq()
        {
            return dko[85] ?? dkp(85, 5209, 287);
        }
        public static string aR()
        {
            return dko[86] ?? dkp(86, 5496, 256);
        }
        public static string ar()
        {
            return dko[87] ?? dkp(87, 5752, 265);
        }
        public static string aS()
        {
            return dko[88] ?? dkp(88, 6017, 69);
        }
        public static string @as()
        {
            return dko[89] ?? dkp(89, 6086, 315);
        }
        public static string aT()
        {
            return dko[90] ?? dkp(90, 6401, 260);
        }
        public static string at()
        {
            return dko[91] ?? dkp(91, 6661, 269);
        }
        public static string aU()
        {
            return dko[92] ?? dkp(92, 6930, 272);
        }
        public static string au()
        {
            return dko[93] ?? dkp(93, 7202, 56);
        }
        public static string aV()
        {
            return dko[94] ?? dkp(94, 7258, 275);
        }
        public static string av()
        {
            return dko[95] ?? dkp(95, 7533, 253);
        }
        public static string aW()
        {
            return dko[96] ?? dkp(96, 7786, 12);
        }
        public static string aw()
        {
            return dko[97] ?? dkp(97, 7798, 11);
        }
        public static string aX()
        {
            return dko[98] ?? dkp(98, 7809, 11);
        }
        public static string ax()
        {
            return dko[99] ?? dkp(99, 7820, 11);
        }
        public static string aY()
        {
            return dko[100] ?? dkp(100, 7831, 16);
        }
        public static string ay()
        {
            return dko[101] ?? dkp(101, 7847, 16);
        }
        public static string aZ()
        {
            return dko[102] ?? dkp(102, 7863, 172);
        }
        public static string az()
        {
            return dko[103] ?? dkp(103, 8035, 13);
        }
        public static string BA()
        {
            return dko[104] ?? dkp(104, 8048, 18);
        }
        public static string Ba()
        {
            return dko[105] ?? dkp(105, 8066, 14);
        }
        public static string BB()
        {
            return dko[106] ?? dkp(106, 8080, 17);
        }
        public static string Bb()
        {
            return dko[107] ?? dkp(107, 8097, 19);
        }
        public static string BC()
        {
            return dko[108] ?? dkp(108, 8116, 17);
        }
        public static string Bc()
        {
            return dko[109] ?? dkp(109, 8133, 19);
        }
        public static string BD()
        {
            return dko[110] ?? dkp(110, 8152, 16);
        }
        public static string Bd()
        {
            return dko[111] ?? dkp(111, 8168, 13);
        }
        public static string BE()
        {
            return dko[112] ?? dkp(112, 8181, 21);
        }
        public static string Be()
        {
            return dko[113] ?? dkp(113, 8202, 17);
        }
        public static string BF()
        {
            return dko[114] ?? dkp(114, 8219, 16);
        }
        public static string Bf()
        {
            return dko[115] ?? dkp(115, 8235, 20);
        }
        public static string BG()
        {
            return dko[116] ?? dkp(116, 8255, 17);
        }
        public static string Bg()
        {
            return dko[117] ?? dkp(117, 8272, 35);
        }
        public static string BH()
        {
            return dko[118] ?? dkp(118, 8307, 42);
        }
        public static string Bh()
        {
            return dko[119] ?? dkp(119, 8349, 22);
        }
        public static string BI()
        {
            return dko[120] ?? dkp(120, 8371, 93);
        }
        public static string Bi()
        {
            return dko[121] ?? dkp(121, 8464, 23);
        }
        public static string BJ()
        {
            return dko[122] ?? dkp(122, 8487, 30);
        }
        public static string Bj()
        {
            return dko[123] ?? dkp(123, 8517, 24);
        }
        public static string BK()
        {
            return dko[124] ?? dkp(124, 8541, 2);
        }
        public static string Bk()
        {
            return dko[125] ?? dkp(125, 8543, 1);
        }
        public static string BL()
        {
            return dko[126] ?? dkp(126, 8544, 1);
        }
        public static string Bl()
        {
            return dko[127] ?? dkp(127, 8545, 1);
        }
        public static string BM()
        {
            return dko[128] ?? dkp(128, 8546, 1);
        }
        public static string Bm()
        {
            return dko[129] ?? dkp(129, 8547, 1);
        }
        public static string BN()
        {
            return dko[130] ?? dkp(130, 8548, 52);
        }
        public static string Bn()
        {
            return dko[131] ?? dkp(131, 8600, 33);
        }
        public static string BO()
        {
            return dko[132] ?? dkp(132, 8633, 27);
        }
        public static string Bo()
        {
            return dko[133] ?? dkp(133, 8660, 54);
        }
        public static string BP()
        {
            return dko[134] ?? dkp(134, 8714, 34);
        }
        public static string Bp()
        {
            return dko[135] ?? dkp(135, 8748, 27);
        }
        public static string BQ()
        {
            return dko[136] ?? dkp(136, 8775, 32);
        }
        public static string Bq()
        {
            return dko[137] ?? dkp(137, 8807, 24);
        }
        public static string BR()
        {
            return dko[138] ?? dkp(138, 8831, 35);
        }
        public static string Br()
        {
            return dko[139] ?? dkp(139, 8866, 3);
        }
        public static string BS()
        {
            return dko[140] ?? dkp(140, 8869, 3);
        }
        public static string Bs()
        {
            return dko[141] ?? dkp(141, 8872, 3);
        }
        public static string BT()
        {
            return dko[142] ?? dkp(142, 8875, 21);
        }
        public static string Bt()
        {
            return dko[143] ?? dkp(143, 8896, 69);
        }
        public static string BU()
        {
            return dko[144] ?? dkp(144, 8965, 76);
        }
        public static string Bu()
        {
            return dko[145] ?? dkp(145, 9041, 70);
        }
        public static string BV()
        {
            return dko[146] ?? dkp(146, 9111, 71);
        }
        public static string Bv()
        {
            return dko[147] ?? dkp(147, 9182, 15);
        }
        public static string BW()
        {
            return dko[148] ?? dkp(148, 9197, 4);
        }
        public static string Bw()
        {
            return dko[149] ?? dkp(149, 9201, 7);
        }
        public static string BX()
        {
            return dko[150] ?? dkp(150, 9208, 5);
        }
        public static string Bx()
        {
            return dko[151] ?? dkp(151, 9213, 62);
        }
        public static string BY()
        {
            return dko[152] ?? dkp(152, 9275, 8);
        }
        public static string By()
        {
            return dko[153] ?? dkp(153, 9283, 59);
        }
        public static string BZ()
        {
            return dko[154] ?? dkp(154, 9342, 4);
        }
        public static string Bz()
        {
            return dko[155] ?? dkp(155, 9346, 3);
        }
        public static string bA()
        {
            return dko[156] ?? dkp(156, 9349, 13);
        }
        public static string ba()
        {
            return dko[157] ?? dkp(157, 9362, 49);
        }
        public static string bB()
        {
            return dko[158] ?? dkp(158, 9411, 10);
        }
        public static string bb()
        {
            return dko[159] ?? dkp(159, 9421, 57);
        }
        public static string bC()
        {
            return dko[160] ?? dkp(160, 9478, 11);
        }
        public static string bc()
        {
            return dko[161] ?? dkp(161, 9489, 73);
        }
        public static string bD()
        {
            return dko[162] ?? dkp(162, 9562, 17);
        }
        public static string bd()
        {
            return dko[163] ?? dkp(163, 9579, 74);
        }
        public static string bE()
        {
            return dko[164] ?? dkp(164, 9653, 31);
        }
        public static string be()
        {
            return dko[165] ?? dkp(165, 9684, 19);
        }
        public static string bF()
        {
            return dko[166] ?? dkp(166, 9703, 11);
        }
        public static string bf()
        {
            return dko[167] ?? dkp(167, 9714, 19);
        }
        public static string bG()
        {
            return dko[168] ?? dkp(168, 9733, 7);
        }
        public static string bg()
        {
            return dko[169] ?? dkp(169, 9740, 3);
        }
        public static string bH()
        {
            return dko[170] ?? dkp(170, 9743, 7);
        }
        public static string bh()
        {
            return dko[171] ?? dkp(171, 9750, 23);
        }
        public static string bI()
        {
            return dko[172] ?? dkp(172, 9773, 4);
        }
        public static string bi()
        {
            return dko[173] ?? dkp(173, 9777, 24);
        }
        public static string bJ()
        {
            return dko[174] ?? dkp(174, 9801, 6);
        }
        public static string bj()
        {
            return dko[175] ?? dkp(175, 9807, 31);
        }
        public static string bK()
        {
            return dko[176] ?? dkp(176, 9838, 4);
        }
        public static string bk()
        {
            return dko[177] ?? dkp(177, 9842, 31);
        }
        public static string bL()
        {
            return dko[178] ?? dkp(178, 9873, 4);
        }
        public static string bl()
        {
            return dko[179] ?? dkp(179, 9877, 45);
        }
        public static string bM()
        {
            return dko[180] ?? dkp(180, 9922, 7);
        }
        public static string bm()
        {
            return dko[181] ?? dkp(181, 9929, 37);
        }
        public static string bN()
        {
            return dko[182] ?? dkp(182, 9966, 4);
        }
        public static string bn()
        {
            return dko[183] ?? dkp(183, 9970, 41);
        }
        public static string bO()
        {
            return dko[184] ?? dkp(184, 10011, 4);
        }
        public static string bo()
        {
            return dko[185] ?? dkp(185, 10015, 21);
        }
        public static string bP()
        {
            return dko[186] ?? dkp(186, 10036, 4);
        }
        public static string bp()
        {
            return dko[187] ?? dkp(187, 10040, 26);
        }
        public static string bQ()
        {
            return dko[188] ?? dkp(188, 10066, 4);
        }
        public static string bq()
        {
            return dko[189] ?? dkp(189, 10070, 29);
        }
        public static string bR()
        {
            return dko[190] ?? dkp(190, 10099, 4);
        }
        public static string br()
        {
            return dko[191] ?? dkp(191, 10103, 23);
        }
        public static string bS()
        {
            return dko[192] ?? dkp(192, 10126, 20);
        }
        public static string bs()
        {
            return dko[193] ?? dkp(193, 10146, 6);
        }
        public static string bT()
        {
            return dko[194] ?? dkp(194, 10152, 20);
        }
        public static string bt()
        {
            return dko[195] ?? dkp(195, 10172, 4);
        }
        public static string bU()
        {
            return dko[196] ?? dkp(196, 10176, 20);
        }
        public static string bu()
        {
            return dko[197] ?? dkp(197, 10196, 3);
        }
        public static string bV()
        {
            return dko[198] ?? dkp(198, 10199, 21);
        }
        public static string bv()
        {
            return dko[199] ?? dkp(199, 10220, 37);
        }
        public static string bW()
        {
            return dko[200] ?? dkp(200, 10257, 8);
        }
        public static string bw()
        {
            return dko[201] ?? dkp(201, 10265, 3);
        }
        public static string bX()
        {
            return dko[202] ?? dkp(202, 10268, 21);
        }
        public static string bx()
        {
            return dko[203] ?? dkp(203, 10289, 94);
        }
        public static string bY()
        {
            return dko[204] ?? dkp(204, 10383, 34);
        }
        public static string by()
        {
            return dko[205] ?? dkp(205, 10417, 19);
        }
        public static string bZ()
        {
            return dko[206] ?? dkp(206, 10436, 46);
        }
        public static string bz()
        {
            return dko[207] ?? dkp(207, 10482, 36);
        }
        public static string CA()
        {
            return dko[208] ?? dkp(208, 10518, 13);
        }
        public static string Ca()
        {
            return dko[209] ?? dkp(209, 10531, 3);
        }
        public static string CB()
        {
            return dko[210] ?? dkp(210, 10534, 56);
        }
        public static string Cb()
        {
            return dko[211] ?? dkp(211, 10590, 16);
        }
        public static string CC()
        {
            return dko[212] ?? dkp(212, 10606, 44);
        }
        public static string Cc()
        {
            return dko[213] ?? dkp(213, 10650, 7);
        }
        public static string CD()
        {
            return dko[214] ?? dkp(214, 10657, 97);
        }
        public static string Cd()
        {
            return dko[215] ?? dkp(215, 10754, 49);
        }
        public static string CE()
        {
            return dko[216] ?? dkp(216, 10803, 33);
        }
        public static string Ce()
        {
            return dko[217] ?? dkp(217, 10836, 28);
        }
        public static string CF()
        {
            return dko[218] ?? dkp(218, 10864, 129);
        }
        public static string Cf()
        {
            return dko[219] ?? dkp(219, 10993, 33);
        }
        public static string CG()
        {
            return dko[220] ?? dkp(220, 11026, 587);
        }
        public static string Cg()
        {
            return dko[221] ?? dkp(221, 11613, 20);
        }
        public static string CH()
        {
            return dko[222] ?? dkp(222, 11633, 14);
        }
        public static string Ch()
        {
            return dko[223] ?? dkp(223, 11647, 17);
        }
        public static string CI()
        {
            return dko[224] ?? dkp(224, 11664, 29);
        }
        public static string Ci()
        {
            return dko[225] ?? dkp(225, 11693, 87);
        }
        public static string CJ()
        {
            return dko[226] ?? dkp(226, 11780, 36);
        }
        public static string Cj()
        {
            return dko[227] ?? dkp(227, 11816, 42);
        }
        public static string CK()
        {
            return dko[228] ?? dkp(228, 11858, 21);
        }
        public static string Ck()
        {
            return dko[229] ?? dkp(229, 11879, 4);
        }
        public static string CL()
        {
            return dko[230] ?? dkp(230, 11883, 43);
        }
        public static string Cl()
        {
            return dko[231] ?? dkp(231, 11926, 21);
        }
        public static string CM()
        {
            return dko[232] ?? dkp(232, 11947, 6);
        }
        public static string Cm()
        {
            return dko[233] ?? dkp(233, 11953, 43);
        }
        public static string CN()
        {
            return dko[234] ?? dkp(234, 11996, 45);
        }
        public static string Cn()
        {
            return dko[235] ?? dkp(235, 12041, 35);
        }
        public static string CO()
        {
            return dko[236] ?? dkp(236, 12076, 19);
        }
        public static string Co()
        {
            return dko[237] ?? dkp(237, 12095, 43);
        }
        public static string CP()
        {
            return dko[238] ?? dkp(238, 12138, 12);
        }
        public static string Cp()
        {
            return dko[239] ?? dkp(239, 12150, 98);
        }
        public static string CQ()
        {
            return dko[240] ?? dkp(240, 12248, 42);
        }
        public static string Cq()
        {
            return dko[241] ?? dkp(241, 12290, 202);
        }
        public static string CR()
        {
            return dko[242] ?? dkp(242, 12492, 14);
        }
        public static string Cr()
        {
            return dko[243] ?? dkp(243, 12506, 40);
        }
        public static string CS()
        {
            return dko[244] ?? dkp(244, 12546, 38);
        }
        public static string Cs()
        {
            return dko[245] ?? dkp(245, 12584, 34);
        }
        public static string CT()
        {
            return dko[246] ?? dkp(246, 12618, 33);
        }
        public static string Ct()
        {
            return dko[247] ?? dkp(247, 12651, 39);
        }
        public static string CU()
        {
            return dko[248] ?? dkp(248, 12690, 7);
        }
        public static string Cu()
        {
            return dko[249] ?? dkp(249, 12697, 7);
        }
        public static string CV()
        {
            return dko[250] ?? dkp(250, 12704, 107);
        }
        public static string Cv()
        {
            return dko[251] ?? dkp(251, 12811, 57);
        }
        public static string CW()
        {
            return dko[252] ?? dkp(252, 12868, 46);
        }
        public static string Cw()
        {
            return dko[253] ?? dkp(253, 12914, 93);
        }
        public static string CX()
        {
            return dko[254] ?? dkp(254, 13007, 39);
        }
        public static string Cx()
        {
            return dko[255] ?? dkp(255, 13046, 34);
        }
        public static string CY()
        {
            return dko[256] ?? dkp(256, 13080, 165);
        }
        public static string Cy()
        {
            return dko[257] ?? dkp(257, 13245, 49);
        }
        public static string CZ()
        {
            return dko[258] ?? dkp(258, 13294, 7);
        }
        public static string Cz()
        {
            return dko[259] ?? dkp(259, 13301, 134);
        }
        public static string cA()
        {
            return dko[260] ?? dkp(260, 13435, 8);
        }
        public static string ca()
        {
            return dko[261] ?? dkp(261, 13443, 6);
        }
        public static string cB()
        {
            return dko[262] ?? dkp(262, 13449, 6);
        }
        public static string cb()
        {
            return dko[263] ?? dkp(263, 13455, 5);
        }
        public static string cC()
        {
            return dko[264] ?? dkp(264, 13460, 20);
        }
        public static string cc()
        {
            return dko[265] ?? dkp(265, 13480, 5);
        }
        public static string cD()
        {
            return dko[266] ?? dkp(266, 13485, 5);
        }
        public static string cd()
        {
            return dko[267] ?? dkp(267, 13490, 20);
        }
        public static string cE()
        {
            return dko[268] ?? dkp(268, 13510, 5);
        }
        public static string ce()
        {
            return dko[269] ?? dkp(269, 13515, 5);
        }
        public static string cF()
        {
            return dko[270] ?? dkp(270, 13520, 11);
        }
        public static string cf()
        {
            return dko[271] ?? dkp(271, 13531, 17);
        }
        public static string cG()
        {
            return dko[272] ?? dkp(272, 13548, 8);
        }
        public static string cg()
        {
            return dko[273] ?? dkp(273, 13556, 7);
        }
        public static string cH()
        {
            return dko[274] ?? dkp(274, 13563, 12);
        }
        public static string ch()
        {
            return dko[275] ?? dkp(275, 13575, 7);
        }
        public static string cI()
        {
            return dko[276] ?? dkp(276, 13582, 44);
        }
        public static string ci()
        {
            return dko[277] ?? dkp(277, 13626, 15);
        }
        public static string cJ()
        {
            return dko[278] ?? dkp(278, 13641, 21);
        }
        public static string cj()
        {
            return dko[279] ?? dkp(279, 13662, 20);
        }
        public static string cK()
        {
            return dko[280] ?? dkp(280, 13682, 17);
        }
        public static string ck()
        {
            return dko[281] ?? dkp(281, 13699, 18);
        }
        public static string cL()
        {
            return dko[282] ?? dkp(282, 13717, 19);
        }
        public static string cl()
        {
            return dko[283] ?? dkp(283, 13736, 55);
        }
        public static string cM()
        {
            return dko[284] ?? dkp(284, 13791, 6);
        }
        public static string cm()
        {
            return dko[285] ?? dkp(285, 13797, 5);
        }
        public static string cN()
        {
            return dko[286] ?? dkp(286, 13802, 14);
        }
        public static string cn()
        {
            return dko[287] ?? dkp(287, 13816, 14);
        }
        public static string cO()
        {
            return dko[288] ?? dkp(288, 13830, 18);
        }
        public static string co()
        {
            return dko[289] ?? dkp(289, 13848, 9);
        }
        public static string cP()
        {
            return dko[290] ?? dkp(290, 13857, 55);
        }
        public static string cp()
        {
            return dko[291] ?? dkp(291, 13912, 7);
        }
        public static string cQ()
        {
            return dko[292] ?? dkp(292, 13919, 5);
        }
        public static string cq()
        {
            return dko[293] ?? dkp(293, 13924, 17);
        }
        public static string cR()
        {
            return dko[294] ?? dkp(294, 13941, 21);
        }
        public static string cr()
        {
            return dko[295] ?? dkp(295, 13962, 59);
        }
        public static string cS()
        {
            return dko[296] ?? dkp(296, 14021, 6);
        }
        public static string cs()
        {
            return dko[297] ?? dkp(297, 14027, 10);
        }
        public static string cT()
        {
            return dko[298] ?? dkp(298, 14037, 6);
        }
        public static string ct()
        {
            return dko[299] ?? dkp(299, 14043, 7);
        }
        public static string cU()
        {
            return dko[300] ?? dkp(300, 14050, 21);
        }
        public static string cu()
        {
            return dko[301] ?? dkp(301, 14071, 47);
        }
        public static string cV()
        {
            return dko[302] ?? dkp(302, 14118, 20);
        }
        public static string cv()
        {
            return dko[303] ?? dkp(303, 14138, 16);
        }
        public static string cW()
        {
            return dko[304] ?? dkp(304, 14154, 22);
        }
        public static string cw()
        {
            return dko[305] ?? dkp(305, 14176, 8);
        }
        public static string cX()
        {
            return dko[306] ?? dkp(306, 14184, 63);
        }
        public static string cx()
        {
            return dko[307] ?? dkp(307, 14247, 10);
        }
        public static string cY()
        {
            return dko[308] ?? dkp(308, 14257, 10);
        }
        public static string cy()
        {
            return dko[309] ?? dkp(309, 14267, 11);
        }
        public static string cZ()
        {
            return dko[310] ?? dkp(310, 14278, 43);
        }
        public static string cz()
        {
            return dko[311] ?? dkp(311, 14321, 51);
        }
        public static string DA()
        {
            return dko[312] ?? dkp(312, 14372, 6);
        }
        public static string Da()
        {
            return dko[313] ?? dkp(313, 14378, 5);
        }
        public static string DB()
        {
            return dko[314] ?? dkp(314, 14383, 49);
        }
        public static string Db()
        {
            return dko[315] ?? dkp(315, 14432, 5);
        }
        public static string DC()
        {
            return dko[316] ?? dkp(316, 14437, 5);
        }
        public static string Dc()
        {
            return dko[317] ?? dkp(317, 14442, 20);
        }
        public static string DD()
        {
            return dko[318] ?? dkp(318, 14462, 7);
        }
        public static string Dd()
        {
            return dko[319] ?? dkp(319, 14469, 38);
        }
        public static string DE()
        {
            return dko[320] ?? dkp(320, 14507, 83);
        }
        public static string De()
        {
            return dko[321] ?? dkp(321, 14590, 62);
        }
        public static string DF()
        {
            return dko[322] ?? dkp(322, 14652, 68);
        }
        public static string Df()
        {
            return dko[323] ?? dkp(323, 14720, 69);
        }
        public static string DG()
        {
            return dko[324] ?? dkp(324, 14789, 17);
        }
        public static string Dg()
        {
            return dko[325] ?? dkp(325, 14806, 83);
        }
        public static string DH()
        {
            return dko[326] ?? dkp(326, 14889, 70);
        }
        public static string Dh()
        {
            return dko[327] ?? dkp(327, 14959, 58);
        }
        public static string DI()
        {
            return dko[328] ?? dkp(328, 15017, 47);
        }
        public static string Di()
        {
            return dko[329] ?? dkp(329, 15064, 58);
        }
        public static string DJ()
        {
            return dko[330] ?? dkp(330, 15122, 73);
        }
        public static string Dj()
        {
            return dko[331] ?? dkp(331, 15195, 63);
        }
        public static string DK()
        {
            return dko[332] ?? dkp(332, 15258, 61);
        }
        public static string Dk()
        {
            return dko[333] ?? dkp(333, 15319, 64);
        }
        public static string DL()
        {
            return dko[334] ?? dkp(334, 15383, 80);
        }
        public static string Dl()
        {
            return dko[335] ?? dkp(335, 15463, 64);
        }
        public static string DM()
        {
            return dko[336] ?? dkp(336, 15527, 72);
        }
        public static string Dm()
        {
            return dko[337] ?? dkp(337, 15599, 73);
        }
        public static string DN()
        {
            return dko[338] ?? dkp(338, 15672, 64);
        }
        public static string Dn()
        {
            return dko[339] ?? dkp(339, 15736, 70);
        }
        public static string DO()
        {
            return dko[340] ?? dkp(340, 15806, 52);
        }
        public static string Do()
        {
            return dko[341] ?? dkp(341, 15858, 66);
        }
        public static string DP()
        {
            return dko[342] ?? dkp(342, 15924, 64);
        }
        public static string Dp()
        {
            return dko[343] ?? dkp(343, 15988, 58);
        }
        public static string DQ()
        {
            return dko[344] ?? dkp(344, 16046, 67);
        }
        public static string Dq()
        {
            return dko[345] ?? dkp(345, 16113, 64);
        }
        public static string DR()
        {
            return dko[346] ?? dkp(346, 16177, 58);
        }
        public static string Dr()
        {
            return dko[347] ?? dkp(347, 16235, 58);
        }
        public static string DS()
        {
            return dko[348] ?? dkp(348, 16293, 2);
        }
        public static string Ds()
        {
            return dko[349] ?? dkp(349, 16295, 6);
        }
        public static string DT()
        {
            return dko[350] ?? dkp(350, 16301, 8);
        }
        public static string Dt()
        {
            return dko[351] ?? dkp(351, 16309, 7);
        }
        public static string DU()
        {
            return dko[352] ?? dkp(352, 16316, 6);
        }
        public static string Du()
        {
            return dko[353] ?? dkp(353, 16322, 7);
        }
        public static string DV()
        {
            return dko[354] ?? dkp(354, 16329, 11);
        }
        public static string Dv()
        {
            return dko[355] ?? dkp(355, 16340, 11);
        }
        public static string DW()
        {
            return dko[356] ?? dkp(356, 16351, 7);
        }
        public static string Dw()
        {
            return dko[357] ?? dkp(357, 16358, 8);
        }
        public static string DX()
        {
            return dko[358] ?? dkp(358, 16366, 21);
        }
        public static string Dx()
        {
            return dko[359] ?? dkp(359, 16387, 16);
        }
        public static string DY()
        {
            return dko[360] ?? dkp(360, 16403, 12);
        }
        public static string Dy()
        {
            return dko[361] ?? dkp(361, 16415, 5);
        }
        public static string DZ()
        {
            return dko[362] ?? dkp(362, 16420, 8);
        }
    }
}

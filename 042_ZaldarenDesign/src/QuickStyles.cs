using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Enums;

namespace Zaldaren.Design;

/// <summary>
/// The program's built-in quick styles: those of shapes, callouts, markers, buttons, check boxes, radio buttons
/// and sliders, one for each theme colour, and those that the table and dial builders make. Written from its
/// callers: a style's id is made from its name, and its look from its family and colour.
/// </summary>
public sealed class QuickStyles
{
    public static readonly Guid ButtonFlatDark1 = new("{A8A57CA0-51FB-2F7E-9CA3-191F8359D32E}");
    public static readonly Guid ButtonFlatLight1 = new("{F119456A-A9BA-6F37-FB4B-ED6268F87D60}");
    public static readonly Guid ButtonFlatAccent1 = new("{CACCC40B-1EA2-72E9-A4A4-6D94DB4323B1}");
    public static readonly Guid ButtonFlatAccent2 = new("{AE97F7F6-D676-37A1-EB57-B359C8BE7F8A}");
    public static readonly Guid ButtonFlatAccent3 = new("{20E8A3E3-CCF5-C765-8F72-2038C9D4446B}");
    public static readonly Guid ButtonFlatAccent4 = new("{CD23DAC1-494D-F022-9974-35C42B97F1DB}");
    public static readonly Guid ButtonFlatAccent5 = new("{8B73D678-9B98-AAD1-1724-CF4A4863BBFD}");
    public static readonly Guid ButtonFlatAccent6 = new("{B1570D57-1C13-7BD6-92A4-CA53931411F0}");
    public static readonly Guid ButtonFlatCustom1 = new("{23CC2C7A-F854-82CE-F0EE-FA1F511F0D6F}");

    public static readonly Guid ButtonStyle1Dark1 = new("{94E9C6AB-9439-162B-5B8D-5D9212AE46AE}");
    public static readonly Guid ButtonStyle1Light1 = new("{5F9C4F40-CC65-4B75-B39F-2B9584D80BF5}");
    public static readonly Guid ButtonStyle1Accent1 = new("{429B0763-FE71-1373-47B3-6890666EB326}");
    public static readonly Guid ButtonStyle1Accent2 = new("{1A5CA7D7-3A29-D36E-E547-C3C7384893DD}");
    public static readonly Guid ButtonStyle1Accent3 = new("{776B200D-D4B7-6AC0-AA21-CD06DA13CE1B}");
    public static readonly Guid ButtonStyle1Accent4 = new("{7EE2306D-5617-50C2-AB2A-46CCFD1CF3A1}");
    public static readonly Guid ButtonStyle1Accent5 = new("{A49AD24D-EF6A-7368-A25A-75F72360CAA2}");
    public static readonly Guid ButtonStyle1Accent6 = new("{B5799505-91EB-676E-9B0F-65DCEDEB2DAF}");
    public static readonly Guid ButtonStyle1Custom1 = new("{574871A7-384A-B86F-87DA-F963DC93D684}");

    public static readonly Guid ButtonStyle2Dark1 = new("{2F3B7B91-9099-5A9B-1F2F-1EEF964A3B7E}");
    public static readonly Guid ButtonStyle2Light1 = new("{B41EBA50-6D3A-B684-6233-DBAB77335542}");
    public static readonly Guid ButtonStyle2Accent1 = new("{A7FE9B1F-C549-23F4-71E4-85508EBEE6B7}");
    public static readonly Guid ButtonStyle2Accent2 = new("{A1135AE7-F194-666A-DB3A-DF3AB0282303}");
    public static readonly Guid ButtonStyle2Accent3 = new("{F0F38984-6A85-0C31-3BDA-A6A0D7A39A28}");
    public static readonly Guid ButtonStyle2Accent4 = new("{85EB60AB-6100-0005-10DF-CB33ADA1F193}");
    public static readonly Guid ButtonStyle2Accent5 = new("{F7A124B2-DD7D-F4C7-4F7B-4171A95959F2}");
    public static readonly Guid ButtonStyle2Accent6 = new("{692A7B9F-EA80-74EE-9B79-D40C6B34DDC3}");
    public static readonly Guid ButtonStyle2Custom1 = new("{D613A50C-0871-DAB9-14AA-2D826240CA8A}");

    public static readonly Guid ButtonStyle3Dark1 = new("{61B8506A-BB34-92AD-017F-E5F4326B35D8}");
    public static readonly Guid ButtonStyle3Light1 = new("{5045F427-75E7-10A3-6CEC-ACFFFC306B22}");
    public static readonly Guid ButtonStyle3Accent1 = new("{21225FC4-7AC4-CC82-B4EE-D092A1F753B8}");
    public static readonly Guid ButtonStyle3Accent2 = new("{72C7CDD6-62B5-EC87-A8FD-828BCE47DAC3}");
    public static readonly Guid ButtonStyle3Accent3 = new("{230D2800-0221-48C6-D731-F6202B34507E}");
    public static readonly Guid ButtonStyle3Accent4 = new("{1269948E-18CB-E09F-C2E4-6B98FE3CD825}");
    public static readonly Guid ButtonStyle3Accent5 = new("{AABDE726-3A5F-A044-2052-CE175899C119}");
    public static readonly Guid ButtonStyle3Accent6 = new("{3453C1C8-F62C-F34E-8293-2FAEFFD4C63D}");
    public static readonly Guid ButtonStyle3Custom1 = new("{71393B4F-F81F-87EC-F9C4-D9C3B72E7B36}");

    public static readonly Guid CalloutColoredFillAccent1 = new("{C12EED7F-F505-4F74-1A17-590E6D11B90F}");

    public static readonly Guid CalloutColoredOutlineDark1 = new("{70865103-D6FC-7F66-D126-CCA20C13CD97}");
    public static readonly Guid CalloutColoredOutlineLight1 = new("{911D4153-A194-C9B1-B1E2-6A45AF5443EE}");
    public static readonly Guid CalloutColoredOutlineAccent1 = new("{B31572D9-D3E0-24DF-DDE3-1673113BF2F2}");
    public static readonly Guid CalloutColoredOutlineAccent2 = new("{C046AB24-2301-926E-0181-EA50315D808D}");
    public static readonly Guid CalloutColoredOutlineAccent3 = new("{44BBDD5C-76F9-497F-E56A-96F6D53F6249}");
    public static readonly Guid CalloutColoredOutlineAccent4 = new("{E6C88FEE-8DF9-0B23-6EBD-1ACE37B091B9}");
    public static readonly Guid CalloutColoredOutlineAccent5 = new("{EC24174F-1259-1B1B-3F41-B02F4EF17704}");
    public static readonly Guid CalloutColoredOutlineAccent6 = new("{D6C9BC08-3196-A05D-BB3D-F2BC57EF7B6C}");
    public static readonly Guid CalloutColoredOutlineCustom1 = new("{F41EC7F5-8507-0540-2263-FF7FF4476F15}");

    public static readonly Guid CalloutSubtleEffectDark1 = new("{79576045-1333-26CA-F2FB-3BB09BE16331}");
    public static readonly Guid CalloutSubtleEffectLight1 = new("{45290B31-56CE-2671-81A8-D4A5CA968A12}");
    public static readonly Guid CalloutSubtleEffectAccent1 = new("{1ED33AC9-96B3-0D70-85B4-CE5CA58B995F}");
    public static readonly Guid CalloutSubtleEffectAccent2 = new("{269F874C-1FC0-3A0F-458F-6DAB99EFD7EB}");
    public static readonly Guid CalloutSubtleEffectAccent3 = new("{A92435B1-D484-7952-B83F-7F552C751722}");
    public static readonly Guid CalloutSubtleEffectAccent4 = new("{AE69F7A8-8138-4250-5173-D3732EB781ED}");
    public static readonly Guid CalloutSubtleEffectAccent5 = new("{1A920928-E010-9B79-93D5-85A61E8DA233}");
    public static readonly Guid CalloutSubtleEffectAccent6 = new("{D8D342DF-ADEA-6B14-F952-F12E8E77C993}");
    public static readonly Guid CalloutSubtleEffectCustom1 = new("{E3E41A77-0C3E-BB22-631A-EE2E240EE6CB}");

    public static readonly Guid CheckStyle1Dark1 = new("{4C3FA677-A281-DB81-CC87-3EBE8D2BF985}");
    public static readonly Guid CheckStyle1Light1 = new("{D13A9614-4E45-6596-6A9F-12BA8B33AE73}");
    public static readonly Guid CheckStyle1Accent1 = new("{0704DA86-1859-7C53-2AC5-91890B68F9A9}");
    public static readonly Guid CheckStyle1Accent2 = new("{48C5BA36-F67E-9BEE-15FB-585DC6E8B062}");
    public static readonly Guid CheckStyle1Accent3 = new("{CCAFC699-0757-14E5-427A-2AC388079FC7}");
    public static readonly Guid CheckStyle1Accent4 = new("{6D981949-0DA7-030B-168A-766109CDDC02}");
    public static readonly Guid CheckStyle1Accent5 = new("{E6A0249F-D518-1BF9-A54A-80405F4504E4}");
    public static readonly Guid CheckStyle1Accent6 = new("{9253AD0A-7FF4-D415-5C28-3AC0F9FA3F7D}");
    public static readonly Guid CheckStyle1Custom1 = new("{466D50E1-0D1D-B8C3-5AD2-77CC8123473F}");
    public static readonly Guid CheckStyle1Custom2 = new("{FE5E424B-25DB-75A9-B260-C46B8AD93218}");

    public static readonly Guid CheckStyle2Dark1 = new("{28C07590-2CC3-419F-7E5D-C14A9245EE9D}");
    public static readonly Guid CheckStyle2Light1 = new("{85A3F809-75C4-3B69-68A6-51D53C5C8CA5}");
    public static readonly Guid CheckStyle2Accent1 = new("{1C5A37C4-D1E9-6C55-7EC0-495CCE025F0C}");
    public static readonly Guid CheckStyle2Accent2 = new("{B1B0F8B7-58F4-74F0-6196-AFFCED7F696B}");
    public static readonly Guid CheckStyle2Accent3 = new("{F4DF521F-E7D6-379C-3185-71602E66BCEC}");
    public static readonly Guid CheckStyle2Accent4 = new("{31FCF4C1-8A16-8C73-0184-3126E4B249B8}");
    public static readonly Guid CheckStyle2Accent5 = new("{A3D14F96-5A3C-FF47-CB06-A0FC2720394E}");
    public static readonly Guid CheckStyle2Accent6 = new("{688DDA13-CFA0-1967-B836-32245C7B7BED}");
    public static readonly Guid CheckStyle2Custom1 = new("{8B539C0F-98A3-1580-7DBA-9C0F9F84E23A}");
    public static readonly Guid CheckStyle2Custom2 = new("{0BC126B3-9355-EB4D-5C93-430748E7F73A}");

    public static readonly Guid CheckStyle3Dark1 = new("{70E24B2E-7713-4DF9-346E-AAB34536AED9}");
    public static readonly Guid CheckStyle3Light1 = new("{192E4770-84BE-6D3A-38A3-0B793CE42367}");
    public static readonly Guid CheckStyle3Accent1 = new("{A506651A-4F2A-4936-B77E-408F1C0EF9F3}");
    public static readonly Guid CheckStyle3Accent2 = new("{AEC01FD9-3B54-503C-804E-9AAA00ADF6B8}");
    public static readonly Guid CheckStyle3Accent3 = new("{6646210B-A120-3289-DA3E-CCFBF245149C}");
    public static readonly Guid CheckStyle3Accent4 = new("{6434FD3B-5EC7-BF42-4582-3B7D6DD8C2A9}");
    public static readonly Guid CheckStyle3Accent5 = new("{7C3A4635-8FED-282F-780F-7411CB5F56D5}");
    public static readonly Guid CheckStyle3Accent6 = new("{1CEDD89A-AA21-D260-7465-1F69C9D07C5C}");
    public static readonly Guid CheckStyle3Custom1 = new("{7C0E60F4-A85F-0247-D27A-DA91F3EAA44A}");
    public static readonly Guid CheckStyle3Custom2 = new("{6DCFEFA2-CC6E-6D9F-4ACC-89677C096F8C}");

    public static readonly Guid CheckStyle4Dark1 = new("{D3557395-E597-DB70-08C7-82BED88C3159}");
    public static readonly Guid CheckStyle4Light1 = new("{D8B075E3-A36E-C322-29DE-47A6182D04F4}");
    public static readonly Guid CheckStyle4Accent1 = new("{86B2777A-7AF7-6673-24A2-48EC857FFC4B}");
    public static readonly Guid CheckStyle4Accent2 = new("{D500D7DD-8440-16B5-23B6-419C3658594F}");
    public static readonly Guid CheckStyle4Accent3 = new("{64EAE059-6243-452A-D009-B9B11243E380}");
    public static readonly Guid CheckStyle4Accent4 = new("{532C39AC-B2B0-C247-90A2-27B28A9816E7}");
    public static readonly Guid CheckStyle4Accent5 = new("{3D77B8EC-7961-02DB-FE0F-0227D17AFBB6}");
    public static readonly Guid CheckStyle4Accent6 = new("{C22CF0CF-5FA4-66CF-3CBB-20A225E97927}");
    public static readonly Guid CheckStyle4Custom1 = new("{BF1897A5-E0C7-3B13-0BF7-315880C238E4}");
    public static readonly Guid CheckStyle4Custom2 = new("{78900D4E-FF94-11D9-E804-0309ECDE7F2D}");

    public static readonly Guid ColoredFillAccent1 = new("{3819F3CF-2FEA-85DC-0F71-EA6D5D490488}");

    public static readonly Guid ColoredOutlineDark1 = new("{60D1C2D5-F6C3-C519-0C64-B8ADD641A4CF}");

    public static readonly Guid MarkerColoredFillCustom1 = new("{B6492D68-793F-55CC-8A71-2BABFC6D4CCF}");

    public static readonly Guid ModerateEffectAccent1 = new("{ACAD5680-2EEA-070B-4EDD-035E59D090D9}");

    public static readonly Guid PillFlatDark1 = new("{F0A22819-BDD3-CACD-67C6-079504F58F42}");
    public static readonly Guid PillFlatLight1 = new("{AE370DA7-4529-837B-50F6-52B3B6E69491}");
    public static readonly Guid PillFlatAccent1 = new("{C4C3A6E7-58E1-3299-CE65-F8813D9D6EA8}");
    public static readonly Guid PillFlatAccent2 = new("{5CDEEC85-A08D-BB3D-BAE4-0B14CF879CD1}");
    public static readonly Guid PillFlatAccent3 = new("{69820BDF-BBE3-31FB-00BC-E80850876980}");
    public static readonly Guid PillFlatAccent4 = new("{8A3A2CEB-A70A-704A-1BC5-4D4BE9487CCC}");
    public static readonly Guid PillFlatAccent5 = new("{0F04BD3A-E042-C8BA-7903-3D5E7D460641}");
    public static readonly Guid PillFlatAccent6 = new("{DF3E259E-DC3B-00AA-73EC-9A5B65E4705E}");
    public static readonly Guid PillFlatCustom1 = new("{8C385FD8-3EA1-4744-3066-99AF498ADA5C}");

    public static readonly Guid PillStyle1Dark1 = new("{E18B4A42-9153-E5E4-4C3B-F68A371D43DC}");
    public static readonly Guid PillStyle1Light1 = new("{C9E88C2B-97B6-E995-C847-C3845C4363BA}");
    public static readonly Guid PillStyle1Accent1 = new("{224B7A92-7F71-8C56-D39D-5D646A304590}");
    public static readonly Guid PillStyle1Accent2 = new("{B44A4F36-E972-4ECD-22A5-4EAD279BEA37}");
    public static readonly Guid PillStyle1Accent3 = new("{1D840387-72D3-2311-23B8-E572B2260E47}");
    public static readonly Guid PillStyle1Accent4 = new("{E6BF304E-3E27-162D-BA67-AEFA832E80EC}");
    public static readonly Guid PillStyle1Accent5 = new("{C8ED31A3-E527-DCAE-1019-6D05F706A44C}");
    public static readonly Guid PillStyle1Accent6 = new("{88FEA6EA-8E74-9BDC-B659-8DF90B1492A7}");
    public static readonly Guid PillStyle1Custom1 = new("{8F2BF174-D43B-2BEB-0BAE-DFA6C6901E59}");

    public static readonly Guid PillStyle2Dark1 = new("{CBBE20FB-6684-5C3A-00F3-6E944962FFDB}");
    public static readonly Guid PillStyle2Light1 = new("{FE3862D2-559D-2146-AFA9-29DC83BA4EFA}");
    public static readonly Guid PillStyle2Accent1 = new("{1CB4825C-4F09-5020-4E78-9BE2DCE7CF91}");
    public static readonly Guid PillStyle2Accent2 = new("{E3643030-0B1E-11F4-F218-3D0D39C838B2}");
    public static readonly Guid PillStyle2Accent3 = new("{A7048821-0E67-BA56-D4A9-54D475FE216B}");
    public static readonly Guid PillStyle2Accent4 = new("{9FDA8154-005F-61B0-C16B-EE94E0DC5AB1}");
    public static readonly Guid PillStyle2Accent5 = new("{466244C3-6A3A-1480-FF52-B8A2169EE327}");
    public static readonly Guid PillStyle2Accent6 = new("{4E29B4CA-FF5B-8F14-1B54-4124230D97FA}");
    public static readonly Guid PillStyle2Custom1 = new("{4E633AA2-54F4-FB11-30A9-84C5781D1B5E}");

    public static readonly Guid PillStyle3Dark1 = new("{FEA02A25-A414-C946-C02C-9ADF65A9CA9D}");
    public static readonly Guid PillStyle3Light1 = new("{76BAAE89-3DAF-D21D-9334-F11A74C3AE4E}");
    public static readonly Guid PillStyle3Accent1 = new("{FB855F4F-EECD-3BD7-395D-7E432252C96C}");
    public static readonly Guid PillStyle3Accent2 = new("{7F94DC88-DDDD-A795-F1ED-6D14975BE42F}");
    public static readonly Guid PillStyle3Accent3 = new("{B7A0C52F-00D7-8045-28E9-687915896957}");
    public static readonly Guid PillStyle3Accent4 = new("{3CA62756-E24C-BDB7-9C19-146F41F1B287}");
    public static readonly Guid PillStyle3Accent5 = new("{BBDB19D5-557B-319C-A9A3-1B63B744121E}");
    public static readonly Guid PillStyle3Accent6 = new("{E2E9F168-BFE9-C384-43CD-1AAA4258CB90}");
    public static readonly Guid PillStyle3Custom1 = new("{BC515AC1-4F4E-D27F-E4F4-C829E6E0038A}");

    public static readonly Guid RadioStyle1Dark1 = new("{3C179936-7680-44FD-16DF-C21605EB8098}");
    public static readonly Guid RadioStyle1Light1 = new("{6C734819-CB97-561B-4BBF-D45DEF61D5A2}");
    public static readonly Guid RadioStyle1Accent1 = new("{1E34FD28-265B-890B-6475-580D2EE80F8E}");
    public static readonly Guid RadioStyle1Accent2 = new("{34A4E43A-A1FC-E354-7F51-CBB3CE8276BD}");
    public static readonly Guid RadioStyle1Accent3 = new("{72E63D3B-411A-86AD-230D-75CBC9F096CA}");
    public static readonly Guid RadioStyle1Accent4 = new("{F5911DF1-AD2E-FE20-346E-013B1787DB8E}");
    public static readonly Guid RadioStyle1Accent5 = new("{AC46FD5B-C3F5-B0F2-64BD-A481B212F69D}");
    public static readonly Guid RadioStyle1Accent6 = new("{DD1ACB8E-C2DC-F653-797E-30759DD08011}");
    public static readonly Guid RadioStyle1Custom1 = new("{1DD84B59-6609-AEA9-2FE7-0B21047417BA}");
    public static readonly Guid RadioStyle1Custom2 = new("{83A1E77D-75EC-885A-B6D6-DA003472BA8E}");

    public static readonly Guid RadioStyle2Dark1 = new("{CF920D8F-6A69-0E66-8B15-1A4FC9E5B909}");
    public static readonly Guid RadioStyle2Light1 = new("{4611CC7A-DAC1-BBD8-267E-D1DBE3125C09}");
    public static readonly Guid RadioStyle2Accent1 = new("{CF03E505-5058-F3FD-190C-47CA451E562A}");
    public static readonly Guid RadioStyle2Accent2 = new("{A9CED131-B1C1-B0FC-F8A6-49B361B6BDF4}");
    public static readonly Guid RadioStyle2Accent3 = new("{42472701-FFB3-DCD7-7D21-D8E237D3DF3E}");
    public static readonly Guid RadioStyle2Accent4 = new("{890A278E-5159-9AB8-311A-B111EE6A99B4}");
    public static readonly Guid RadioStyle2Accent5 = new("{D25CB651-5318-3FEF-6B10-FF442D3D28EE}");
    public static readonly Guid RadioStyle2Accent6 = new("{3B98F976-ABE0-478E-681B-157BA1B37EDA}");
    public static readonly Guid RadioStyle2Custom1 = new("{35B8D38E-CB56-F936-7058-FAFB017F661C}");
    public static readonly Guid RadioStyle2Custom2 = new("{DBB0A181-1DDE-33A6-85B0-16E3F5ED8FF3}");

    public static readonly Guid RadioStyle3Dark1 = new("{7EA2A1FE-DD64-FFD5-E28D-AE03D0F5A4A6}");
    public static readonly Guid RadioStyle3Light1 = new("{DC64E71F-1AA6-C940-3869-ACB218284CDB}");
    public static readonly Guid RadioStyle3Accent1 = new("{4E747C15-D156-120C-DEEE-DFE2ECDE2E06}");
    public static readonly Guid RadioStyle3Accent2 = new("{D74C1DD0-F150-D9A6-6B41-CDA95F347855}");
    public static readonly Guid RadioStyle3Accent3 = new("{DE649E59-4FD1-BC6E-122C-1079CD6094A6}");
    public static readonly Guid RadioStyle3Accent4 = new("{7F3428C1-21E7-7AC0-B6CC-E79003FC62EC}");
    public static readonly Guid RadioStyle3Accent5 = new("{FEE39BC0-F3D5-472C-A8ED-E264AEE32CDF}");
    public static readonly Guid RadioStyle3Accent6 = new("{B3109CD6-2923-9F84-1A16-F6F25785627C}");
    public static readonly Guid RadioStyle3Custom1 = new("{AC57CBD5-121D-9FEE-41BE-556C6F30BA34}");
    public static readonly Guid RadioStyle3Custom2 = new("{8002B3B0-DF8F-CFB4-A70E-53CB816D72C3}");

    public static readonly Guid RadioStyle4Dark1 = new("{76EA5333-AE20-12F3-2F59-E2EEACFF415C}");
    public static readonly Guid RadioStyle4Light1 = new("{4E778CBD-6C54-2179-6ED6-0A29DA23A86E}");
    public static readonly Guid RadioStyle4Accent1 = new("{DD045275-BDF4-07DF-35AE-BA1D94D0AD05}");
    public static readonly Guid RadioStyle4Accent2 = new("{88E89389-7675-C285-1E08-083651580D37}");
    public static readonly Guid RadioStyle4Accent3 = new("{F5E84300-4B35-A158-BE7F-C238D010C60A}");
    public static readonly Guid RadioStyle4Accent4 = new("{FB89946C-E162-B7DA-46BF-AC930932AE69}");
    public static readonly Guid RadioStyle4Accent5 = new("{E13097DE-6005-8D93-2D5A-79725FBAE06F}");
    public static readonly Guid RadioStyle4Accent6 = new("{9604681D-A87C-3617-12C6-BC5768B92C21}");
    public static readonly Guid RadioStyle4Custom1 = new("{26A95543-0C08-0359-5133-6B52D08AB92D}");
    public static readonly Guid RadioStyle4Custom2 = new("{E91E3276-24E3-3620-9933-90AD06E29E40}");

    public static readonly Guid RectFlatDark1 = new("{CD3A065C-15EB-0E53-5A2B-B6BD10B14829}");
    public static readonly Guid RectFlatLight1 = new("{93C58031-2B54-D906-CB08-2D7399BA5835}");
    public static readonly Guid RectFlatAccent1 = new("{85B382E8-B431-487B-00A9-407BA47B5845}");
    public static readonly Guid RectFlatAccent2 = new("{1ACA10C7-729A-33D8-BE4B-DFE8DDC60D04}");
    public static readonly Guid RectFlatAccent3 = new("{DB910BCA-541F-B949-3AE9-FC02B5F93FD0}");
    public static readonly Guid RectFlatAccent4 = new("{BD053637-F1F2-93EF-8D18-17288E08D6D5}");
    public static readonly Guid RectFlatAccent5 = new("{F03F6A22-1B37-CCA9-9B4B-0ECBA217E509}");
    public static readonly Guid RectFlatAccent6 = new("{A624CA74-50A8-DF03-DC33-249C1CF8677D}");
    public static readonly Guid RectFlatCustom1 = new("{9622D5A0-65E1-03F9-0AB1-0430A3FF376E}");

    public static readonly Guid RectStyle1Dark1 = new("{831EEB42-ADE1-8EFA-9397-35121A845E30}");
    public static readonly Guid RectStyle1Light1 = new("{DF01B497-E413-C175-E303-758B76897A67}");
    public static readonly Guid RectStyle1Accent1 = new("{24B631CA-8B5B-9F43-DC08-47C2F448DE6B}");
    public static readonly Guid RectStyle1Accent2 = new("{ED3BEE70-8CE6-44AC-5925-49CB76C0BDB3}");
    public static readonly Guid RectStyle1Accent3 = new("{178C69F1-8923-5B14-9660-1394F111985D}");
    public static readonly Guid RectStyle1Accent4 = new("{273BB930-5631-C43C-C504-B43966935DDA}");
    public static readonly Guid RectStyle1Accent5 = new("{EDC19E48-DCE6-1734-E543-CB05FA31F50B}");
    public static readonly Guid RectStyle1Accent6 = new("{26A01926-B622-6536-D400-F002003A422C}");
    public static readonly Guid RectStyle1Custom1 = new("{C803EBC7-FEF3-D394-1097-38DE8930C190}");

    public static readonly Guid RectStyle2Dark1 = new("{D3ABF523-C3F7-4E9E-DE25-ECC09C98567B}");
    public static readonly Guid RectStyle2Light1 = new("{0E76129B-BF43-5984-C96A-5AA7934D1F94}");
    public static readonly Guid RectStyle2Accent1 = new("{F335A269-DB5F-B836-E3FE-7346F09EB55F}");
    public static readonly Guid RectStyle2Accent2 = new("{95A23E8C-382A-4ED0-B660-E92EB559B4C3}");
    public static readonly Guid RectStyle2Accent3 = new("{E2E611A2-FAFE-8F10-E6C3-86F0756281E1}");
    public static readonly Guid RectStyle2Accent4 = new("{04068096-A62B-7B72-0109-E955284CBAEC}");
    public static readonly Guid RectStyle2Accent5 = new("{F3024D3A-4D9C-6C4C-FBB5-98EF29FA8218}");
    public static readonly Guid RectStyle2Accent6 = new("{21FFAE64-7C06-8C1A-D20F-4DB018ABF738}");
    public static readonly Guid RectStyle2Custom1 = new("{E640258C-2D32-894A-EDAF-0E06746C4725}");

    public static readonly Guid RectStyle3Dark1 = new("{00079C42-BEC8-1C03-904C-2F92E76C3501}");
    public static readonly Guid RectStyle3Light1 = new("{D284B389-651D-D201-5EDA-7DD9D7EB8E74}");
    public static readonly Guid RectStyle3Accent1 = new("{A53AEF46-2189-020D-4692-0D121E1516F8}");
    public static readonly Guid RectStyle3Accent2 = new("{E8B8846F-5755-0AE4-75DC-A2E7890B7F47}");
    public static readonly Guid RectStyle3Accent3 = new("{0ED700AB-51A6-C04C-3657-682F9091BC13}");
    public static readonly Guid RectStyle3Accent4 = new("{FF6128E0-2F69-0F4C-865E-908CE2BD2FB1}");
    public static readonly Guid RectStyle3Accent5 = new("{A0562443-3ACC-1126-6AC8-61DA44FFE0C4}");
    public static readonly Guid RectStyle3Accent6 = new("{298A718D-943C-D434-3D48-5B3E145B8FB9}");
    public static readonly Guid RectStyle3Custom1 = new("{B1243E48-18D5-F7E2-6BE9-C0DF63EA8EF0}");

    public static readonly Guid SliderStyle1Dark1 = new("{F03011FE-4EAE-A406-E356-07ADC58BF921}");
    public static readonly Guid SliderStyle1Light1 = new("{CBCFEB78-9C1C-882B-23F7-86C75212E02D}");
    public static readonly Guid SliderStyle1Accent1 = new("{7395682F-89A5-33E9-214A-738C87CD482B}");
    public static readonly Guid SliderStyle1Accent2 = new("{32E4DDB3-E6AA-5484-F6CF-18494B9CA7B2}");
    public static readonly Guid SliderStyle1Accent3 = new("{7EED3F13-D2CD-7708-1C4C-A9B66E2D5823}");
    public static readonly Guid SliderStyle1Accent4 = new("{52E8899D-18C1-BF96-D928-2DCA694B989D}");
    public static readonly Guid SliderStyle1Accent5 = new("{BFEA2E47-6980-922A-33EB-A84CD466A4DA}");
    public static readonly Guid SliderStyle1Accent6 = new("{C1737D93-310F-E394-F34D-B116D5AE7C88}");
    public static readonly Guid SliderStyle1Custom1 = new("{0D7C057B-E1B1-BC10-D655-51440C39B3AF}");

    public static readonly Guid SliderStyle2Dark1 = new("{F361D266-A476-0D44-0244-E1C542594AB8}");
    public static readonly Guid SliderStyle2Light1 = new("{374DDFEC-D757-C5EE-81A1-5C3BCA071831}");
    public static readonly Guid SliderStyle2Accent1 = new("{2AA70A35-C342-7E92-B653-3E4CA69DE456}");
    public static readonly Guid SliderStyle2Accent2 = new("{3016C44C-A724-2A6B-833F-8E97C4F0EA14}");
    public static readonly Guid SliderStyle2Accent3 = new("{73564FB6-6DD8-29C8-9CC0-702A9835D306}");
    public static readonly Guid SliderStyle2Accent4 = new("{BE92CE93-4DAF-FECC-1663-184FC795643A}");
    public static readonly Guid SliderStyle2Accent5 = new("{532183D3-B7AA-2B57-6EF2-9638ADAD0531}");
    public static readonly Guid SliderStyle2Accent6 = new("{06D7317E-9811-0A74-4399-EE51D512344B}");
    public static readonly Guid SliderStyle2Custom1 = new("{49E99524-DC17-61BE-9559-99C51BF5627F}");

    public static readonly Guid SliderStyle3Dark1 = new("{BA9C0E96-FC75-ECA3-6DE7-5881FAC14BE0}");
    public static readonly Guid SliderStyle3Light1 = new("{65652C10-1803-9BFC-AD19-0422BDA6B0D5}");
    public static readonly Guid SliderStyle3Accent1 = new("{43845620-9664-F665-9CC4-FE65182023EE}");
    public static readonly Guid SliderStyle3Accent2 = new("{EF1AB3D8-013D-4597-545E-50AC924717AF}");
    public static readonly Guid SliderStyle3Accent3 = new("{C759089A-AE22-B92A-105D-4A35C6C1E037}");
    public static readonly Guid SliderStyle3Accent4 = new("{D1F370EB-CD6B-5B6E-C702-D0236C1CBDD7}");
    public static readonly Guid SliderStyle3Accent5 = new("{B51FA094-2A73-9471-6AE7-A2091C0FD760}");
    public static readonly Guid SliderStyle3Accent6 = new("{2ED8A839-8A74-374D-FED5-B7BDD37AB587}");
    public static readonly Guid SliderStyle3Custom1 = new("{22F917E2-FB3E-8330-5E37-8404383454AE}");

    public static readonly Guid SliderStyle4Dark1 = new("{53E63606-FF7A-B435-9355-7011CA606D93}");
    public static readonly Guid SliderStyle4Light1 = new("{D59B926F-E4BF-3D59-A1DA-A2F40D075D2C}");
    public static readonly Guid SliderStyle4Accent1 = new("{4481DB78-8EA8-6060-07B3-88FA84E4BFF6}");
    public static readonly Guid SliderStyle4Accent2 = new("{46511D92-A69E-7AE7-9137-E1A74A2941C5}");
    public static readonly Guid SliderStyle4Accent3 = new("{883ACF96-443E-FE5F-D334-29BAC160E8E0}");
    public static readonly Guid SliderStyle4Accent4 = new("{AEE0B69A-62A3-86C7-071B-8886CD97B119}");
    public static readonly Guid SliderStyle4Accent5 = new("{0BDC1C1F-15C5-2668-2B0D-CC26344A68EE}");
    public static readonly Guid SliderStyle4Accent6 = new("{39BAA78C-D01D-06B0-DE83-062E6DFF8081}");
    public static readonly Guid SliderStyle4Custom1 = new("{A969E3A5-DA56-0D98-31A3-4D59FA31FF87}");

    public static readonly Guid SliderStyle5Dark1 = new("{B587566D-A73F-A9B8-9CCC-067733772738}");
    public static readonly Guid SliderStyle5Light1 = new("{B70E1EAF-38A6-08EA-A473-D3DC1AC7BDCD}");
    public static readonly Guid SliderStyle5Accent1 = new("{F599CC95-D512-87B4-5BF0-026B9D69CA8E}");
    public static readonly Guid SliderStyle5Accent2 = new("{863AA9C5-5586-D4A0-79C3-EA0DD8B2DC8B}");
    public static readonly Guid SliderStyle5Accent3 = new("{677F5C76-1E28-1E09-CE45-47E2675443F2}");
    public static readonly Guid SliderStyle5Accent4 = new("{0E922398-6D97-E381-ADA4-40B8D4E18AF9}");
    public static readonly Guid SliderStyle5Accent5 = new("{812751D2-2118-F059-06D7-D4751479422E}");
    public static readonly Guid SliderStyle5Accent6 = new("{46E26B4D-A4EA-412F-2EE9-05436242CA52}");
    public static readonly Guid SliderStyle5Custom1 = new("{29518764-C8CA-6D72-0951-4AEED296D534}");

    public static readonly Guid SliderStyle6Dark1 = new("{08F22FB1-020E-19C0-6B5D-B848F8FA464F}");
    public static readonly Guid SliderStyle6Light1 = new("{E9F21FD7-CA8B-7EF3-7C89-1172577E4239}");
    public static readonly Guid SliderStyle6Accent1 = new("{43E09606-AE51-87C9-2117-DBF033ACE298}");
    public static readonly Guid SliderStyle6Accent2 = new("{D5690C54-1981-6A6C-A779-B25AB204ADBA}");
    public static readonly Guid SliderStyle6Accent3 = new("{51A8CA87-F45A-E750-78AB-05C30A1D516A}");
    public static readonly Guid SliderStyle6Accent4 = new("{FF6A8648-A85C-6F0C-A7BC-6F1B1D7F12EE}");
    public static readonly Guid SliderStyle6Accent5 = new("{6F7F884D-FFAA-6D44-07EB-839877B4F9C9}");
    public static readonly Guid SliderStyle6Accent6 = new("{9D17B8BE-9436-0D85-E33E-AEF9C2E29FC3}");
    public static readonly Guid SliderStyle6Custom1 = new("{5E6F515B-ACCC-9352-BEDD-234281B9CA3A}");

    public static readonly Guid SliderStyle7Dark1 = new("{820D6B9B-9C72-E5AB-A9F4-76786DE727AB}");
    public static readonly Guid SliderStyle7Light1 = new("{C66C72EB-37BF-CEE7-A6A1-FE4BB9798C6A}");
    public static readonly Guid SliderStyle7Accent1 = new("{433AF6F8-0A63-3567-36FD-E210432F104D}");
    public static readonly Guid SliderStyle7Accent2 = new("{B3DFEAA0-0386-D85B-5F78-A263B0132C9D}");
    public static readonly Guid SliderStyle7Accent3 = new("{03798531-AAC1-AA6E-DF60-A5E9DED674F6}");
    public static readonly Guid SliderStyle7Accent4 = new("{FB1A9FE4-C995-D520-3D48-09678706A285}");
    public static readonly Guid SliderStyle7Accent5 = new("{EAEEC702-1670-2B1D-9D73-FE2CC5AEE4EB}");
    public static readonly Guid SliderStyle7Accent6 = new("{E04CCC3D-7E35-06B4-DC51-B9DFFB6DB22E}");
    public static readonly Guid SliderStyle7Custom1 = new("{93430ADD-9D1B-7EFC-B0C7-C52CBEA22F9C}");

    public static readonly Guid SliderTrackStyleMiniDark1 = new("{2EF7F9A3-5EC3-C9DA-8190-727EC8FD975A}");
    public static readonly Guid SliderTrackStyleMiniLight1 = new("{4269864E-D288-C313-7AE3-329DD46E784C}");
    public static readonly Guid SliderTrackStyleMiniAccent1 = new("{45911827-2DBA-3B0E-FEEC-DFC83C76965B}");
    public static readonly Guid SliderTrackStyleMiniAccent2 = new("{D59D333F-7E86-8A3A-5E97-454FCB08A05C}");
    public static readonly Guid SliderTrackStyleMiniAccent3 = new("{1DA86EB6-6C88-5BF4-CD90-283485EBF46A}");
    public static readonly Guid SliderTrackStyleMiniAccent4 = new("{2F224674-BC7D-AE73-28F6-579B54940653}");
    public static readonly Guid SliderTrackStyleMiniAccent5 = new("{D2014C33-879E-DE4F-4025-4A17B55A5316}");
    public static readonly Guid SliderTrackStyleMiniAccent6 = new("{42F161F2-DB1A-6492-413F-5C255A5C559E}");
    public static readonly Guid SliderTrackStyleMiniCustom1 = new("{FFA993A2-5722-5B13-DE62-D70359FDD6A5}");

    public static readonly Guid SliderTrackStyleRoundCustom1 = new("{4DAB9110-AC55-C7A2-A12D-1555B0007AB2}");

    public static readonly Guid SliderTrackStyleSquareDark1 = new("{1D316EDD-B068-474A-467C-44E4C3262B96}");
    public static readonly Guid SliderTrackStyleSquareLight1 = new("{78000605-3BB8-95B9-9576-AA888524BE7B}");
    public static readonly Guid SliderTrackStyleSquareAccent1 = new("{F3D59D61-74B5-0471-948C-AC003FEC9372}");
    public static readonly Guid SliderTrackStyleSquareAccent2 = new("{8F58069E-2A19-F185-CA96-CC1808B36962}");
    public static readonly Guid SliderTrackStyleSquareAccent3 = new("{69A92CF3-5AD6-EB6A-95EB-667EF5BD52A7}");
    public static readonly Guid SliderTrackStyleSquareAccent4 = new("{FE303811-8C39-BE17-7D05-6DA5B64B7EBC}");
    public static readonly Guid SliderTrackStyleSquareAccent5 = new("{B2CBB925-F247-FBB4-E641-4664D93F0AFC}");
    public static readonly Guid SliderTrackStyleSquareAccent6 = new("{7A1B3393-A150-BF0B-3B98-140F1939D716}");
    public static readonly Guid SliderTrackStyleSquareCustom1 = new("{12699509-BB29-B53B-9BA2-56648B3F0291}");

    public static readonly Guid SubtleEffectAccent1 = new("{2D77DADD-38A9-553C-6D36-76087285F79C}");
    public static readonly Guid SubtleEffectAccent2 = new("{EC0D23EF-BC91-B871-C0E9-2AAC75D729F3}");
    public static readonly Guid SubtleEffectAccent3 = new("{8A51D71E-0975-B08A-E92A-EF5143A2913D}");
    public static readonly Guid SubtleEffectAccent5 = new("{F99F76C5-EF58-18D5-86FB-5CD43A37AB5F}");
    public static readonly Guid SubtleEffectAccent6 = new("{ADB5F67D-2B8E-236B-32FA-AAEAD1987F42}");

    /// <summary>
    /// The second custom colour of check boxes and radio buttons; the first is the dials' custom colour.
    /// </summary>
    private static readonly Color Custom2Color = Color.FromArgb(64, 64, 64);

    private static readonly (string Name, Guid Guid)[] BuiltInStyles =
    [
        (nameof(ButtonFlatDark1), ButtonFlatDark1),
        (nameof(ButtonFlatLight1), ButtonFlatLight1),
        (nameof(ButtonFlatAccent1), ButtonFlatAccent1),
        (nameof(ButtonFlatAccent2), ButtonFlatAccent2),
        (nameof(ButtonFlatAccent3), ButtonFlatAccent3),
        (nameof(ButtonFlatAccent4), ButtonFlatAccent4),
        (nameof(ButtonFlatAccent5), ButtonFlatAccent5),
        (nameof(ButtonFlatAccent6), ButtonFlatAccent6),
        (nameof(ButtonFlatCustom1), ButtonFlatCustom1),
        (nameof(ButtonStyle1Dark1), ButtonStyle1Dark1),
        (nameof(ButtonStyle1Light1), ButtonStyle1Light1),
        (nameof(ButtonStyle1Accent1), ButtonStyle1Accent1),
        (nameof(ButtonStyle1Accent2), ButtonStyle1Accent2),
        (nameof(ButtonStyle1Accent3), ButtonStyle1Accent3),
        (nameof(ButtonStyle1Accent4), ButtonStyle1Accent4),
        (nameof(ButtonStyle1Accent5), ButtonStyle1Accent5),
        (nameof(ButtonStyle1Accent6), ButtonStyle1Accent6),
        (nameof(ButtonStyle1Custom1), ButtonStyle1Custom1),
        (nameof(ButtonStyle2Dark1), ButtonStyle2Dark1),
        (nameof(ButtonStyle2Light1), ButtonStyle2Light1),
        (nameof(ButtonStyle2Accent1), ButtonStyle2Accent1),
        (nameof(ButtonStyle2Accent2), ButtonStyle2Accent2),
        (nameof(ButtonStyle2Accent3), ButtonStyle2Accent3),
        (nameof(ButtonStyle2Accent4), ButtonStyle2Accent4),
        (nameof(ButtonStyle2Accent5), ButtonStyle2Accent5),
        (nameof(ButtonStyle2Accent6), ButtonStyle2Accent6),
        (nameof(ButtonStyle2Custom1), ButtonStyle2Custom1),
        (nameof(ButtonStyle3Dark1), ButtonStyle3Dark1),
        (nameof(ButtonStyle3Light1), ButtonStyle3Light1),
        (nameof(ButtonStyle3Accent1), ButtonStyle3Accent1),
        (nameof(ButtonStyle3Accent2), ButtonStyle3Accent2),
        (nameof(ButtonStyle3Accent3), ButtonStyle3Accent3),
        (nameof(ButtonStyle3Accent4), ButtonStyle3Accent4),
        (nameof(ButtonStyle3Accent5), ButtonStyle3Accent5),
        (nameof(ButtonStyle3Accent6), ButtonStyle3Accent6),
        (nameof(ButtonStyle3Custom1), ButtonStyle3Custom1),
        (nameof(CalloutColoredFillAccent1), CalloutColoredFillAccent1),
        (nameof(CalloutColoredOutlineDark1), CalloutColoredOutlineDark1),
        (nameof(CalloutColoredOutlineLight1), CalloutColoredOutlineLight1),
        (nameof(CalloutColoredOutlineAccent1), CalloutColoredOutlineAccent1),
        (nameof(CalloutColoredOutlineAccent2), CalloutColoredOutlineAccent2),
        (nameof(CalloutColoredOutlineAccent3), CalloutColoredOutlineAccent3),
        (nameof(CalloutColoredOutlineAccent4), CalloutColoredOutlineAccent4),
        (nameof(CalloutColoredOutlineAccent5), CalloutColoredOutlineAccent5),
        (nameof(CalloutColoredOutlineAccent6), CalloutColoredOutlineAccent6),
        (nameof(CalloutColoredOutlineCustom1), CalloutColoredOutlineCustom1),
        (nameof(CalloutSubtleEffectDark1), CalloutSubtleEffectDark1),
        (nameof(CalloutSubtleEffectLight1), CalloutSubtleEffectLight1),
        (nameof(CalloutSubtleEffectAccent1), CalloutSubtleEffectAccent1),
        (nameof(CalloutSubtleEffectAccent2), CalloutSubtleEffectAccent2),
        (nameof(CalloutSubtleEffectAccent3), CalloutSubtleEffectAccent3),
        (nameof(CalloutSubtleEffectAccent4), CalloutSubtleEffectAccent4),
        (nameof(CalloutSubtleEffectAccent5), CalloutSubtleEffectAccent5),
        (nameof(CalloutSubtleEffectAccent6), CalloutSubtleEffectAccent6),
        (nameof(CalloutSubtleEffectCustom1), CalloutSubtleEffectCustom1),
        (nameof(CheckStyle1Dark1), CheckStyle1Dark1),
        (nameof(CheckStyle1Light1), CheckStyle1Light1),
        (nameof(CheckStyle1Accent1), CheckStyle1Accent1),
        (nameof(CheckStyle1Accent2), CheckStyle1Accent2),
        (nameof(CheckStyle1Accent3), CheckStyle1Accent3),
        (nameof(CheckStyle1Accent4), CheckStyle1Accent4),
        (nameof(CheckStyle1Accent5), CheckStyle1Accent5),
        (nameof(CheckStyle1Accent6), CheckStyle1Accent6),
        (nameof(CheckStyle1Custom1), CheckStyle1Custom1),
        (nameof(CheckStyle1Custom2), CheckStyle1Custom2),
        (nameof(CheckStyle2Dark1), CheckStyle2Dark1),
        (nameof(CheckStyle2Light1), CheckStyle2Light1),
        (nameof(CheckStyle2Accent1), CheckStyle2Accent1),
        (nameof(CheckStyle2Accent2), CheckStyle2Accent2),
        (nameof(CheckStyle2Accent3), CheckStyle2Accent3),
        (nameof(CheckStyle2Accent4), CheckStyle2Accent4),
        (nameof(CheckStyle2Accent5), CheckStyle2Accent5),
        (nameof(CheckStyle2Accent6), CheckStyle2Accent6),
        (nameof(CheckStyle2Custom1), CheckStyle2Custom1),
        (nameof(CheckStyle2Custom2), CheckStyle2Custom2),
        (nameof(CheckStyle3Dark1), CheckStyle3Dark1),
        (nameof(CheckStyle3Light1), CheckStyle3Light1),
        (nameof(CheckStyle3Accent1), CheckStyle3Accent1),
        (nameof(CheckStyle3Accent2), CheckStyle3Accent2),
        (nameof(CheckStyle3Accent3), CheckStyle3Accent3),
        (nameof(CheckStyle3Accent4), CheckStyle3Accent4),
        (nameof(CheckStyle3Accent5), CheckStyle3Accent5),
        (nameof(CheckStyle3Accent6), CheckStyle3Accent6),
        (nameof(CheckStyle3Custom1), CheckStyle3Custom1),
        (nameof(CheckStyle3Custom2), CheckStyle3Custom2),
        (nameof(CheckStyle4Dark1), CheckStyle4Dark1),
        (nameof(CheckStyle4Light1), CheckStyle4Light1),
        (nameof(CheckStyle4Accent1), CheckStyle4Accent1),
        (nameof(CheckStyle4Accent2), CheckStyle4Accent2),
        (nameof(CheckStyle4Accent3), CheckStyle4Accent3),
        (nameof(CheckStyle4Accent4), CheckStyle4Accent4),
        (nameof(CheckStyle4Accent5), CheckStyle4Accent5),
        (nameof(CheckStyle4Accent6), CheckStyle4Accent6),
        (nameof(CheckStyle4Custom1), CheckStyle4Custom1),
        (nameof(CheckStyle4Custom2), CheckStyle4Custom2),
        (nameof(ColoredFillAccent1), ColoredFillAccent1),
        (nameof(ColoredOutlineDark1), ColoredOutlineDark1),
        (nameof(MarkerColoredFillCustom1), MarkerColoredFillCustom1),
        (nameof(ModerateEffectAccent1), ModerateEffectAccent1),
        (nameof(PillFlatDark1), PillFlatDark1),
        (nameof(PillFlatLight1), PillFlatLight1),
        (nameof(PillFlatAccent1), PillFlatAccent1),
        (nameof(PillFlatAccent2), PillFlatAccent2),
        (nameof(PillFlatAccent3), PillFlatAccent3),
        (nameof(PillFlatAccent4), PillFlatAccent4),
        (nameof(PillFlatAccent5), PillFlatAccent5),
        (nameof(PillFlatAccent6), PillFlatAccent6),
        (nameof(PillFlatCustom1), PillFlatCustom1),
        (nameof(PillStyle1Dark1), PillStyle1Dark1),
        (nameof(PillStyle1Light1), PillStyle1Light1),
        (nameof(PillStyle1Accent1), PillStyle1Accent1),
        (nameof(PillStyle1Accent2), PillStyle1Accent2),
        (nameof(PillStyle1Accent3), PillStyle1Accent3),
        (nameof(PillStyle1Accent4), PillStyle1Accent4),
        (nameof(PillStyle1Accent5), PillStyle1Accent5),
        (nameof(PillStyle1Accent6), PillStyle1Accent6),
        (nameof(PillStyle1Custom1), PillStyle1Custom1),
        (nameof(PillStyle2Dark1), PillStyle2Dark1),
        (nameof(PillStyle2Light1), PillStyle2Light1),
        (nameof(PillStyle2Accent1), PillStyle2Accent1),
        (nameof(PillStyle2Accent2), PillStyle2Accent2),
        (nameof(PillStyle2Accent3), PillStyle2Accent3),
        (nameof(PillStyle2Accent4), PillStyle2Accent4),
        (nameof(PillStyle2Accent5), PillStyle2Accent5),
        (nameof(PillStyle2Accent6), PillStyle2Accent6),
        (nameof(PillStyle2Custom1), PillStyle2Custom1),
        (nameof(PillStyle3Dark1), PillStyle3Dark1),
        (nameof(PillStyle3Light1), PillStyle3Light1),
        (nameof(PillStyle3Accent1), PillStyle3Accent1),
        (nameof(PillStyle3Accent2), PillStyle3Accent2),
        (nameof(PillStyle3Accent3), PillStyle3Accent3),
        (nameof(PillStyle3Accent4), PillStyle3Accent4),
        (nameof(PillStyle3Accent5), PillStyle3Accent5),
        (nameof(PillStyle3Accent6), PillStyle3Accent6),
        (nameof(PillStyle3Custom1), PillStyle3Custom1),
        (nameof(RadioStyle1Dark1), RadioStyle1Dark1),
        (nameof(RadioStyle1Light1), RadioStyle1Light1),
        (nameof(RadioStyle1Accent1), RadioStyle1Accent1),
        (nameof(RadioStyle1Accent2), RadioStyle1Accent2),
        (nameof(RadioStyle1Accent3), RadioStyle1Accent3),
        (nameof(RadioStyle1Accent4), RadioStyle1Accent4),
        (nameof(RadioStyle1Accent5), RadioStyle1Accent5),
        (nameof(RadioStyle1Accent6), RadioStyle1Accent6),
        (nameof(RadioStyle1Custom1), RadioStyle1Custom1),
        (nameof(RadioStyle1Custom2), RadioStyle1Custom2),
        (nameof(RadioStyle2Dark1), RadioStyle2Dark1),
        (nameof(RadioStyle2Light1), RadioStyle2Light1),
        (nameof(RadioStyle2Accent1), RadioStyle2Accent1),
        (nameof(RadioStyle2Accent2), RadioStyle2Accent2),
        (nameof(RadioStyle2Accent3), RadioStyle2Accent3),
        (nameof(RadioStyle2Accent4), RadioStyle2Accent4),
        (nameof(RadioStyle2Accent5), RadioStyle2Accent5),
        (nameof(RadioStyle2Accent6), RadioStyle2Accent6),
        (nameof(RadioStyle2Custom1), RadioStyle2Custom1),
        (nameof(RadioStyle2Custom2), RadioStyle2Custom2),
        (nameof(RadioStyle3Dark1), RadioStyle3Dark1),
        (nameof(RadioStyle3Light1), RadioStyle3Light1),
        (nameof(RadioStyle3Accent1), RadioStyle3Accent1),
        (nameof(RadioStyle3Accent2), RadioStyle3Accent2),
        (nameof(RadioStyle3Accent3), RadioStyle3Accent3),
        (nameof(RadioStyle3Accent4), RadioStyle3Accent4),
        (nameof(RadioStyle3Accent5), RadioStyle3Accent5),
        (nameof(RadioStyle3Accent6), RadioStyle3Accent6),
        (nameof(RadioStyle3Custom1), RadioStyle3Custom1),
        (nameof(RadioStyle3Custom2), RadioStyle3Custom2),
        (nameof(RadioStyle4Dark1), RadioStyle4Dark1),
        (nameof(RadioStyle4Light1), RadioStyle4Light1),
        (nameof(RadioStyle4Accent1), RadioStyle4Accent1),
        (nameof(RadioStyle4Accent2), RadioStyle4Accent2),
        (nameof(RadioStyle4Accent3), RadioStyle4Accent3),
        (nameof(RadioStyle4Accent4), RadioStyle4Accent4),
        (nameof(RadioStyle4Accent5), RadioStyle4Accent5),
        (nameof(RadioStyle4Accent6), RadioStyle4Accent6),
        (nameof(RadioStyle4Custom1), RadioStyle4Custom1),
        (nameof(RadioStyle4Custom2), RadioStyle4Custom2),
        (nameof(RectFlatDark1), RectFlatDark1),
        (nameof(RectFlatLight1), RectFlatLight1),
        (nameof(RectFlatAccent1), RectFlatAccent1),
        (nameof(RectFlatAccent2), RectFlatAccent2),
        (nameof(RectFlatAccent3), RectFlatAccent3),
        (nameof(RectFlatAccent4), RectFlatAccent4),
        (nameof(RectFlatAccent5), RectFlatAccent5),
        (nameof(RectFlatAccent6), RectFlatAccent6),
        (nameof(RectFlatCustom1), RectFlatCustom1),
        (nameof(RectStyle1Dark1), RectStyle1Dark1),
        (nameof(RectStyle1Light1), RectStyle1Light1),
        (nameof(RectStyle1Accent1), RectStyle1Accent1),
        (nameof(RectStyle1Accent2), RectStyle1Accent2),
        (nameof(RectStyle1Accent3), RectStyle1Accent3),
        (nameof(RectStyle1Accent4), RectStyle1Accent4),
        (nameof(RectStyle1Accent5), RectStyle1Accent5),
        (nameof(RectStyle1Accent6), RectStyle1Accent6),
        (nameof(RectStyle1Custom1), RectStyle1Custom1),
        (nameof(RectStyle2Dark1), RectStyle2Dark1),
        (nameof(RectStyle2Light1), RectStyle2Light1),
        (nameof(RectStyle2Accent1), RectStyle2Accent1),
        (nameof(RectStyle2Accent2), RectStyle2Accent2),
        (nameof(RectStyle2Accent3), RectStyle2Accent3),
        (nameof(RectStyle2Accent4), RectStyle2Accent4),
        (nameof(RectStyle2Accent5), RectStyle2Accent5),
        (nameof(RectStyle2Accent6), RectStyle2Accent6),
        (nameof(RectStyle2Custom1), RectStyle2Custom1),
        (nameof(RectStyle3Dark1), RectStyle3Dark1),
        (nameof(RectStyle3Light1), RectStyle3Light1),
        (nameof(RectStyle3Accent1), RectStyle3Accent1),
        (nameof(RectStyle3Accent2), RectStyle3Accent2),
        (nameof(RectStyle3Accent3), RectStyle3Accent3),
        (nameof(RectStyle3Accent4), RectStyle3Accent4),
        (nameof(RectStyle3Accent5), RectStyle3Accent5),
        (nameof(RectStyle3Accent6), RectStyle3Accent6),
        (nameof(RectStyle3Custom1), RectStyle3Custom1),
        (nameof(SliderStyle1Dark1), SliderStyle1Dark1),
        (nameof(SliderStyle1Light1), SliderStyle1Light1),
        (nameof(SliderStyle1Accent1), SliderStyle1Accent1),
        (nameof(SliderStyle1Accent2), SliderStyle1Accent2),
        (nameof(SliderStyle1Accent3), SliderStyle1Accent3),
        (nameof(SliderStyle1Accent4), SliderStyle1Accent4),
        (nameof(SliderStyle1Accent5), SliderStyle1Accent5),
        (nameof(SliderStyle1Accent6), SliderStyle1Accent6),
        (nameof(SliderStyle1Custom1), SliderStyle1Custom1),
        (nameof(SliderStyle2Dark1), SliderStyle2Dark1),
        (nameof(SliderStyle2Light1), SliderStyle2Light1),
        (nameof(SliderStyle2Accent1), SliderStyle2Accent1),
        (nameof(SliderStyle2Accent2), SliderStyle2Accent2),
        (nameof(SliderStyle2Accent3), SliderStyle2Accent3),
        (nameof(SliderStyle2Accent4), SliderStyle2Accent4),
        (nameof(SliderStyle2Accent5), SliderStyle2Accent5),
        (nameof(SliderStyle2Accent6), SliderStyle2Accent6),
        (nameof(SliderStyle2Custom1), SliderStyle2Custom1),
        (nameof(SliderStyle3Dark1), SliderStyle3Dark1),
        (nameof(SliderStyle3Light1), SliderStyle3Light1),
        (nameof(SliderStyle3Accent1), SliderStyle3Accent1),
        (nameof(SliderStyle3Accent2), SliderStyle3Accent2),
        (nameof(SliderStyle3Accent3), SliderStyle3Accent3),
        (nameof(SliderStyle3Accent4), SliderStyle3Accent4),
        (nameof(SliderStyle3Accent5), SliderStyle3Accent5),
        (nameof(SliderStyle3Accent6), SliderStyle3Accent6),
        (nameof(SliderStyle3Custom1), SliderStyle3Custom1),
        (nameof(SliderStyle4Dark1), SliderStyle4Dark1),
        (nameof(SliderStyle4Light1), SliderStyle4Light1),
        (nameof(SliderStyle4Accent1), SliderStyle4Accent1),
        (nameof(SliderStyle4Accent2), SliderStyle4Accent2),
        (nameof(SliderStyle4Accent3), SliderStyle4Accent3),
        (nameof(SliderStyle4Accent4), SliderStyle4Accent4),
        (nameof(SliderStyle4Accent5), SliderStyle4Accent5),
        (nameof(SliderStyle4Accent6), SliderStyle4Accent6),
        (nameof(SliderStyle4Custom1), SliderStyle4Custom1),
        (nameof(SliderStyle5Dark1), SliderStyle5Dark1),
        (nameof(SliderStyle5Light1), SliderStyle5Light1),
        (nameof(SliderStyle5Accent1), SliderStyle5Accent1),
        (nameof(SliderStyle5Accent2), SliderStyle5Accent2),
        (nameof(SliderStyle5Accent3), SliderStyle5Accent3),
        (nameof(SliderStyle5Accent4), SliderStyle5Accent4),
        (nameof(SliderStyle5Accent5), SliderStyle5Accent5),
        (nameof(SliderStyle5Accent6), SliderStyle5Accent6),
        (nameof(SliderStyle5Custom1), SliderStyle5Custom1),
        (nameof(SliderStyle6Dark1), SliderStyle6Dark1),
        (nameof(SliderStyle6Light1), SliderStyle6Light1),
        (nameof(SliderStyle6Accent1), SliderStyle6Accent1),
        (nameof(SliderStyle6Accent2), SliderStyle6Accent2),
        (nameof(SliderStyle6Accent3), SliderStyle6Accent3),
        (nameof(SliderStyle6Accent4), SliderStyle6Accent4),
        (nameof(SliderStyle6Accent5), SliderStyle6Accent5),
        (nameof(SliderStyle6Accent6), SliderStyle6Accent6),
        (nameof(SliderStyle6Custom1), SliderStyle6Custom1),
        (nameof(SliderStyle7Dark1), SliderStyle7Dark1),
        (nameof(SliderStyle7Light1), SliderStyle7Light1),
        (nameof(SliderStyle7Accent1), SliderStyle7Accent1),
        (nameof(SliderStyle7Accent2), SliderStyle7Accent2),
        (nameof(SliderStyle7Accent3), SliderStyle7Accent3),
        (nameof(SliderStyle7Accent4), SliderStyle7Accent4),
        (nameof(SliderStyle7Accent5), SliderStyle7Accent5),
        (nameof(SliderStyle7Accent6), SliderStyle7Accent6),
        (nameof(SliderStyle7Custom1), SliderStyle7Custom1),
        (nameof(SliderTrackStyleMiniDark1), SliderTrackStyleMiniDark1),
        (nameof(SliderTrackStyleMiniLight1), SliderTrackStyleMiniLight1),
        (nameof(SliderTrackStyleMiniAccent1), SliderTrackStyleMiniAccent1),
        (nameof(SliderTrackStyleMiniAccent2), SliderTrackStyleMiniAccent2),
        (nameof(SliderTrackStyleMiniAccent3), SliderTrackStyleMiniAccent3),
        (nameof(SliderTrackStyleMiniAccent4), SliderTrackStyleMiniAccent4),
        (nameof(SliderTrackStyleMiniAccent5), SliderTrackStyleMiniAccent5),
        (nameof(SliderTrackStyleMiniAccent6), SliderTrackStyleMiniAccent6),
        (nameof(SliderTrackStyleMiniCustom1), SliderTrackStyleMiniCustom1),
        (nameof(SliderTrackStyleRoundCustom1), SliderTrackStyleRoundCustom1),
        (nameof(SliderTrackStyleSquareDark1), SliderTrackStyleSquareDark1),
        (nameof(SliderTrackStyleSquareLight1), SliderTrackStyleSquareLight1),
        (nameof(SliderTrackStyleSquareAccent1), SliderTrackStyleSquareAccent1),
        (nameof(SliderTrackStyleSquareAccent2), SliderTrackStyleSquareAccent2),
        (nameof(SliderTrackStyleSquareAccent3), SliderTrackStyleSquareAccent3),
        (nameof(SliderTrackStyleSquareAccent4), SliderTrackStyleSquareAccent4),
        (nameof(SliderTrackStyleSquareAccent5), SliderTrackStyleSquareAccent5),
        (nameof(SliderTrackStyleSquareAccent6), SliderTrackStyleSquareAccent6),
        (nameof(SliderTrackStyleSquareCustom1), SliderTrackStyleSquareCustom1),
        (nameof(SubtleEffectAccent1), SubtleEffectAccent1),
        (nameof(SubtleEffectAccent2), SubtleEffectAccent2),
        (nameof(SubtleEffectAccent3), SubtleEffectAccent3),
        (nameof(SubtleEffectAccent5), SubtleEffectAccent5),
        (nameof(SubtleEffectAccent6), SubtleEffectAccent6),
    ];

    private static readonly object SyncRoot = new();
    private static QuickStyles loaded;

    private readonly Dictionary<Guid, IQuickStyle> byGuid = new();

    private QuickStyles()
    {
    }

    /// <summary>
    /// All styles, the built-in families first, then the table and dial builders' styles.
    /// </summary>
    public QuickStyleCollection Styles { get; } = new();

    /// <summary>
    /// The style with the given id, or null where there is none.
    /// </summary>
    public IQuickStyle this[Guid guid] => byGuid.TryGetValue(guid, out var style) ? style : null;

    /// <summary>
    /// The style set is built once and shared.
    /// </summary>
    public static QuickStyles Load()
    {
        lock (SyncRoot)
        {
            return loaded ??= Build();
        }
    }

    internal static QuickStyle CreateQuickStyle(Guid guid) => new(guid);

    private static QuickStyles Build()
    {
        var quickStyles = new QuickStyles();
        var lookup = new ThemeColorLookup();
        var collection = quickStyles.Styles;
        foreach (var (name, guid) in BuiltInStyles)
        {
            collection.Add(BuildStyle(guid, name, lookup));
        }

        new TableQuickStyleBuilder(lookup).BuildQuickStyles(collection);
        new DialPointerQuickStyleBuilder(lookup).BuildQuickStyles(collection);
        new DialFaceQuickStyleBuilder(lookup).BuildQuickStyles(collection);
        foreach (IQuickStyle style in collection)
        {
            quickStyles.byGuid[style.Guid] = style;
        }

        return quickStyles;
    }

    /// <summary>
    /// A built-in style from its name: family (e.g. "ButtonStyle2", "CalloutColoredOutline") and colour
    /// ("Dark1", "Light1", "Accent1".."Accent6", "Custom1", "Custom2").
    /// </summary>
    private static QuickStyle BuildStyle(Guid guid, string name, IThemeColorLookup lookup)
    {
        var colorIndex = name.Length - (name.EndsWith("Dark1", StringComparison.Ordinal) || name.EndsWith("Light1", StringComparison.Ordinal)
            ? name.EndsWith("Dark1", StringComparison.Ordinal) ? 5 : 6
            : 7);
        var family = name.Substring(0, colorIndex);
        var colorName = name.Substring(colorIndex);
        var colorType = colorName.StartsWith("Custom", StringComparison.Ordinal)
            ? ThemeColorType.CustomColor
            : (ThemeColorType)Enum.Parse(typeof(ThemeColorType), colorName);
        ThemeColor Color() => colorName switch
        {
            "Custom1" => lookup.FromSystemColor(DialPointerQuickStyleBuilder.Custom1Color),
            "Custom2" => lookup.FromSystemColor(Custom2Color),
            _ => lookup.FromThemeColorType(colorType)
        };
        var localizedColorName = lookup.GetLocalizedColorName(colorType);
        var textOnColor = lookup.FromThemeColorType(colorType == ThemeColorType.Light1 ? ThemeColorType.Dark1 : ThemeColorType.Light1);

        var style = CreateQuickStyle(guid);
        style.StyleType = family switch
        {
            _ when family.StartsWith("Callout", StringComparison.Ordinal) => QuickStyleType.Callout,
            _ when family.StartsWith("Marker", StringComparison.Ordinal) => QuickStyleType.Marker,
            _ when family.StartsWith("Check", StringComparison.Ordinal) => QuickStyleType.Check,
            _ when family.StartsWith("Radio", StringComparison.Ordinal) => QuickStyleType.Radio,
            _ when family.StartsWith("SliderTrack", StringComparison.Ordinal) => QuickStyleType.SliderTrack,
            _ when family.StartsWith("Slider", StringComparison.Ordinal) => QuickStyleType.SliderThumb,
            _ when family.StartsWith("Button", StringComparison.Ordinal)
                || family.StartsWith("Pill", StringComparison.Ordinal)
                || family.StartsWith("Rect", StringComparison.Ordinal) => QuickStyleType.Button,
            _ => QuickStyleType.Shape
        };

        var look = family.Replace("Callout", string.Empty).Replace("Marker", string.Empty);
        var styleAt = family.LastIndexOf("Style", StringComparison.Ordinal);
        var number = styleAt >= 0 ? family.Substring(styleAt + 5) : "Flat";
        var kind = styleAt >= 0 ? family.Substring(0, styleAt) : family.Replace("Flat", string.Empty);
        style.Name = style.StyleType switch
        {
            QuickStyleType.Check => string.Format(Properties.Resources.QuickStyleCheckXX, number, localizedColorName),
            QuickStyleType.Radio => string.Format(Properties.Resources.QuickStyleRadioXX, number, localizedColorName),
            QuickStyleType.SliderThumb or QuickStyleType.SliderTrack => string.Format(Properties.Resources.QuickStyleSliderXX, number, localizedColorName),
            QuickStyleType.Button => string.Format(Properties.Resources.QuickStyleXStyleXX, kind, number, localizedColorName),
            _ => string.Format(look switch
            {
                "ColoredOutline" => Properties.Resources.QuickStyleColoredOutlineX,
                "SubtleEffect" => Properties.Resources.QuickStyleSubtleEffectX,
                "ModerateEffect" => Properties.Resources.QuickStyleModerateEffectX,
                _ => Properties.Resources.QuickStyleColoredFillX
            }, localizedColorName)
        };

        ((IAppearance)style).LineStyle.LineWidth = 1f;
        style.FillType = FillType.Solid;
        switch (look)
        {
            case "ColoredOutline":
                // White fill, coloured outline, dark text.
                ((IAppearance)style).SolidFill.Color = lookup.FromThemeColorType(ThemeColorType.Light1);
                style.LineType = LineType.Solid;
                ((IAppearance)style).SolidLine.Color = Color();
                ((IAppearance)style).LineStyle.LineWidth = 2f;
                style.ForeColor = lookup.FromThemeColorType(ThemeColorType.Dark1);
                break;
            case "SubtleEffect":
                // A lighter tint of the colour, outlined in the colour, dark text.
                var tint = Color();
                tint.AddGraduation(colorType == ThemeColorType.Dark1 ? (byte)4 : (byte)1);
                ((IAppearance)style).SolidFill.Color = tint;
                style.LineType = LineType.Solid;
                ((IAppearance)style).SolidLine.Color = Color();
                style.ForeColor = lookup.FromThemeColorType(colorType == ThemeColorType.Dark1 ? ThemeColorType.Light1 : ThemeColorType.Dark1);
                break;
            default:
                // Filled with the colour, outlined in a darker shade of it; the flat families have no outline.
                ((IAppearance)style).SolidFill.Color = Color();
                var shade = Color();
                shade.AddGraduation(colorType == ThemeColorType.Light1 ? (byte)2 : (byte)4);
                style.LineType = family.Contains("Flat") ? LineType.None : LineType.Solid;
                ((IAppearance)style).SolidLine.Color = shade;
                style.ForeColor = textOnColor;
                break;
        }

        return style;
    }
}

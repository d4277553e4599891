using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[DebuggerNonUserCode]
internal sealed class ResourceStrings
{
	private static ResourceManager resourceMan;

	private static CultureInfo resourceCulture;

	internal ResourceStrings()
	{
	}

	internal static ResourceManager GetResourceManager()
	{
		ResourceManager resourceManager;
		if (resourceMan == null)
		{
			resourceManager = new ResourceManager(StringLookup.GetString(-1377254776), typeof(ResourceStrings).Assembly);
			resourceMan = resourceManager;
		}
		return resourceMan;
	}

	internal static CultureInfo GetResourceCulture()
	{
		return resourceCulture;
	}

	internal static void SetResourceCulture(CultureInfo cultureInfo)
	{
		resourceCulture = cultureInfo;
	}

	internal static string GetString001()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377254721), resourceCulture);
	}

	internal static string GetString002()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377254698), resourceCulture);
	}

	internal static string GetString003()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377254719), resourceCulture);
	}

	internal static string GetString004()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377254664), resourceCulture);
	}

	internal static string GetString005()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377254637), resourceCulture);
	}

	internal static string GetString006()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377254655), resourceCulture);
	}

	internal static string GetString007()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377254593), resourceCulture);
	}

	internal static string GetString008()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377254611), resourceCulture);
	}

	internal static string GetString009()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377254565), resourceCulture);
	}

	internal static string GetString010()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377254530), resourceCulture);
	}

	internal static string GetString011()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377254507), resourceCulture);
	}

	internal static string GetString012()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377254520), resourceCulture);
	}

	internal static Bitmap GetBitmap001()
	{
		object objectx = GetResourceManager().GetObject(StringLookup.GetString(-1377284468), resourceCulture);
		return (Bitmap)objectx;
	}

	internal static Bitmap GetBitmap002()
	{
		object objectx = GetResourceManager().GetObject(StringLookup.GetString(-1377284448), resourceCulture);
		return (Bitmap)objectx;
	}

	internal static Bitmap GetBitmap003()
	{
		object objectx = GetResourceManager().GetObject(StringLookup.GetString(-1377254481), resourceCulture);
		return (Bitmap)objectx;
	}

	internal static Bitmap GetBitmap004()
	{
		object objectx = GetResourceManager().GetObject(StringLookup.GetString(-1377284266), resourceCulture);
		return (Bitmap)objectx;
	}

	internal static Bitmap GetBitmap005()
	{
		object objectx = GetResourceManager().GetObject(StringLookup.GetString(-1377285111), resourceCulture);
		return (Bitmap)objectx;
	}

	internal static Bitmap GetBitmap006()
	{
		object objectx = GetResourceManager().GetObject(StringLookup.GetString(-1377285080), resourceCulture);
		return (Bitmap)objectx;
	}

	internal static Bitmap GetBitmap007()
	{
		object objectx = GetResourceManager().GetObject(StringLookup.GetString(-1377284990), resourceCulture);
		return (Bitmap)objectx;
	}

	internal static Bitmap GetBitmap008()
	{
		object objectx = GetResourceManager().GetObject(StringLookup.GetString(-1377254460), resourceCulture);
		return (Bitmap)objectx;
	}

	internal static string GetString013()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377254406), resourceCulture);
	}

	internal static string GetString014()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377254421), resourceCulture);
	}

	internal static string GetString015()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377255400), resourceCulture);
	}

	internal static string GetString016()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377255415), resourceCulture);
	}

	internal static string GetString017()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377255386), resourceCulture);
	}

	internal static string GetString018()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377255343), resourceCulture);
	}

	internal static string GetString019()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377255352), resourceCulture);
	}

	internal static string GetString020()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377255325), resourceCulture);
	}

	internal static string GetString021()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377255270), resourceCulture);
	}

	internal static string GetString022()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377255241), resourceCulture);
	}

	internal static string GetString023()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377255264), resourceCulture);
	}

	internal static string GetString024()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377255203), resourceCulture);
	}

	internal static string GetString025()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377255178), resourceCulture);
	}

	internal static string GetString026()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377255175), resourceCulture);
	}

	internal static string GetString027()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377255192), resourceCulture);
	}

	internal static string GetString028()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377255141), resourceCulture);
	}

	internal static string GetString029()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377255158), resourceCulture);
	}

	internal static string GetString030()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377255112), resourceCulture);
	}

	internal static string GetString031()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377255082), resourceCulture);
	}

	internal static string GetString032()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377255100), resourceCulture);
	}

	internal static string GetString033()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377255054), resourceCulture);
	}

	internal static string GetString034()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377255072), resourceCulture);
	}

	internal static string GetString035()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377255010), resourceCulture);
	}

	internal static string GetString036()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377255028), resourceCulture);
	}

	internal static string GetString037()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377254982), resourceCulture);
	}

	internal static string GetString038()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377254999), resourceCulture);
	}

	internal static string GetString039()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377254972), resourceCulture);
	}

	internal static string GetString040()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377254925), resourceCulture);
	}

	internal static string GetString041()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377254930), resourceCulture);
	}

	internal static string GetString042()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377253873), resourceCulture);
	}

	internal static string GetString043()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377253844), resourceCulture);
	}

	internal static string GetString044()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377253811), resourceCulture);
	}

	internal static string GetString045()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377253782), resourceCulture);
	}

	internal static string GetString046()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377253746), resourceCulture);
	}

	internal static string GetString047()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377253726), resourceCulture);
	}

	internal static string GetString048()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377253690), resourceCulture);
	}

	internal static string GetString049()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377253638), resourceCulture);
	}

	internal static string GetString050()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377253601), resourceCulture);
	}

	internal static string GetString051()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377253584), resourceCulture);
	}

	internal static string GetString052()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377253547), resourceCulture);
	}

	internal static string GetString053()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377253514), resourceCulture);
	}

	internal static string GetString054()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377253527), resourceCulture);
	}

	internal static string GetString055()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377253496), resourceCulture);
	}

	internal static string GetString056()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377253461), resourceCulture);
	}

	internal static string GetString057()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377253430), resourceCulture);
	}

	internal static string GetString058()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377253406), resourceCulture);
	}

	internal static string GetString059()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377254374), resourceCulture);
	}

	internal static string GetString060()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377254350), resourceCulture);
	}

	internal static string GetString061()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377260224), resourceCulture);
	}

	internal static string GetString062()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377254358), resourceCulture);
	}

	internal static string GetString063()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377254323), resourceCulture);
	}

	internal static string GetString064()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377254292), resourceCulture);
	}

	internal static string GetString065()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377254257), resourceCulture);
	}

	internal static string GetString066()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377254235), resourceCulture);
	}

	internal static string GetString067()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377254181), resourceCulture);
	}

	internal static string GetString068()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377254159), resourceCulture);
	}

	internal static string GetString069()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377254121), resourceCulture);
	}

	internal static string GetString070()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377254129), resourceCulture);
	}

	internal static string GetString071()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377254105), resourceCulture);
	}

	internal static string GetString072()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377254049), resourceCulture);
	}

	internal static string GetString073()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377254025), resourceCulture);
	}

	internal static string GetString074()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377254048), resourceCulture);
	}

	internal static string GetString075()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377253987), resourceCulture);
	}

	internal static string GetString076()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377253962), resourceCulture);
	}

	internal static string GetString077()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377253981), resourceCulture);
	}

	internal static string GetString078()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377253950), resourceCulture);
	}

	internal static string GetString079()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377253915), resourceCulture);
	}

	internal static string GetString080()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224188), resourceCulture);
	}

	internal static string GetString081()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224153), resourceCulture);
	}

	internal static string GetString082()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224098), resourceCulture);
	}

	internal static string GetString083()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224119), resourceCulture);
	}

	internal static string GetString084()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224096), resourceCulture);
	}

	internal static string GetString085()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224037), resourceCulture);
	}

	internal static string GetString086()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224012), resourceCulture);
	}

	internal static string GetString087()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224031), resourceCulture);
	}

	internal static string GetString088()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377223974), resourceCulture);
	}

	internal static Icon GetIcon001()
	{
		object objectx = GetResourceManager().GetObject(StringLookup.GetString(-1377223945), resourceCulture);
		return (Icon)objectx;
	}

	internal static Icon GetIcon002()
	{
		object objectx = GetResourceManager().GetObject(StringLookup.GetString(-1377223963), resourceCulture);
		return (Icon)objectx;
	}

	internal static Icon GetIcon003()
	{
		object objectx = GetResourceManager().GetObject(StringLookup.GetString(-1377223920), resourceCulture);
		return (Icon)objectx;
	}

	internal static Icon GetIcon004()
	{
		object objectx = GetResourceManager().GetObject(StringLookup.GetString(-1377223935), resourceCulture);
		return (Icon)objectx;
	}

	internal static string GetString089()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377223897), resourceCulture);
	}

	internal static string GetString090()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377223850), resourceCulture);
	}

	internal static string GetString091()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377223847), resourceCulture);
	}

	internal static string GetString092()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377223864), resourceCulture);
	}

	internal static string GetString093()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377223813), resourceCulture);
	}

	internal static string GetString094()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377223791), resourceCulture);
	}

	internal static string GetString095()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377223753), resourceCulture);
	}

	internal static string GetString096()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377223763), resourceCulture);
	}

	internal static string GetString097()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377223741), resourceCulture);
	}

	internal static string GetString098()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377223706), resourceCulture);
	}

	internal static string GetString099()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224675), resourceCulture);
	}

	internal static string GetString100()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224656), resourceCulture);
	}

	internal static string GetString101()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224617), resourceCulture);
	}

	internal static string GetString102()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224628), resourceCulture);
	}

	internal static string GetString103()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224603), resourceCulture);
	}

	internal static string GetString104()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224550), resourceCulture);
	}

	internal static string GetString105()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224525), resourceCulture);
	}

	internal static string GetString106()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224494), resourceCulture);
	}

	internal static string GetString107()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224459), resourceCulture);
	}

	internal static string GetString108()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224428), resourceCulture);
	}

	internal static string GetString109()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224393), resourceCulture);
	}

	internal static string GetString110()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224403), resourceCulture);
	}

	internal static string GetString111()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224372), resourceCulture);
	}

	internal static string GetString112()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224337), resourceCulture);
	}

	internal static string GetString113()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224306), resourceCulture);
	}

	internal static string GetString114()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224287), resourceCulture);
	}

	internal static string GetString115()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224249), resourceCulture);
	}

	internal static string GetString116()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224195), resourceCulture);
	}

	internal static string GetString117()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377223149), resourceCulture);
	}

	internal static string GetString118()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377223154), resourceCulture);
	}

	internal static string GetString119()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377223107), resourceCulture);
	}

	internal static string GetString120()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377223128), resourceCulture);
	}

	internal static string GetString121()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377223097), resourceCulture);
	}

	internal static string GetString122()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377223053), resourceCulture);
	}

	internal static string GetString123()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377223057), resourceCulture);
	}

	internal static string GetString124()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377223013), resourceCulture);
	}

	internal static string GetString125()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377222985), resourceCulture);
	}

	internal static string GetString126()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377222982), resourceCulture);
	}

	internal static string GetString127()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377222955), resourceCulture);
	}

	internal static string GetString128()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377222964), resourceCulture);
	}

	internal static string GetString129()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377222937), resourceCulture);
	}

	internal static string GetString130()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377222882), resourceCulture);
	}

	internal static string GetString131()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377222860), resourceCulture);
	}

	internal static string GetString132()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377222870), resourceCulture);
	}

	internal static string GetString133()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377222848), resourceCulture);
	}

	internal static string GetString134()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377222810), resourceCulture);
	}

	internal static string GetString135()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377222754), resourceCulture);
	}

	internal static string GetString136()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377222730), resourceCulture);
	}

	internal static string GetString137()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377222738), resourceCulture);
	}

	internal static string GetString138()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377222714), resourceCulture);
	}

	internal static string GetString139()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377222681), resourceCulture);
	}

	internal static string GetString140()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377223676), resourceCulture);
	}

	internal static string GetString141()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377223643), resourceCulture);
	}

	internal static string GetString142()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377223614), resourceCulture);
	}

	internal static string GetString143()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377223569), resourceCulture);
	}

	internal static string GetString144()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377223544), resourceCulture);
	}

	internal static string GetString145()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377223467), resourceCulture);
	}

	internal static string GetString146()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377223426), resourceCulture);
	}

	internal static string GetString147()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377223401), resourceCulture);
	}

	internal static string GetString148()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377223412), resourceCulture);
	}

	internal static string GetString149()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377223387), resourceCulture);
	}

	internal static string GetString150()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377223334), resourceCulture);
	}

	internal static string GetString151()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377223310), resourceCulture);
	}

	internal static string GetString152()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377223318), resourceCulture);
	}

	internal static string GetString153()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377223294), resourceCulture);
	}

	internal static string GetString154()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377223238), resourceCulture);
	}

	internal static string GetString155()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377223216), resourceCulture);
	}

	internal static string GetString156()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377223178), resourceCulture);
	}

	internal static string GetString157()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377223188), resourceCulture);
	}

	internal static string GetString158()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377226238), resourceCulture);
	}

	internal static string GetString159()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377226181), resourceCulture);
	}

	internal static string GetString160()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377226160), resourceCulture);
	}

	internal static string GetString161()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377226167), resourceCulture);
	}

	internal static string GetString162()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377226130), resourceCulture);
	}

	internal static string GetString163()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377226108), resourceCulture);
	}

	internal static string GetString164()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377226054), resourceCulture);
	}

	internal static string GetString165()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377226032), resourceCulture);
	}

	internal static string GetString166()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225994), resourceCulture);
	}

	internal static string GetString167()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225964), resourceCulture);
	}

	internal static string GetString168()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225934), resourceCulture);
	}

	internal static string GetString169()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225904), resourceCulture);
	}

	internal static string GetString170()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225858), resourceCulture);
	}

	internal static string GetString171()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225825), resourceCulture);
	}

	internal static string GetString172()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225796), resourceCulture);
	}

	internal static string GetString173()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225763), resourceCulture);
	}

	internal static string GetString174()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225734), resourceCulture);
	}

	internal static string GetString175()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377226736), resourceCulture);
	}

	internal static string GetString176()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377226698), resourceCulture);
	}

	internal static string GetString177()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377226708), resourceCulture);
	}

	internal static string GetString178()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377226686), resourceCulture);
	}

	internal static string GetString179()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377226650), resourceCulture);
	}

	internal static string GetString180()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377226598), resourceCulture);
	}

	internal static string GetString181()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377226562), resourceCulture);
	}

	internal static string GetString182()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377226542), resourceCulture);
	}

	internal static string GetString183()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377226508), resourceCulture);
	}

	internal static string GetString184()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377226474), resourceCulture);
	}

	internal static string GetString185()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377226488), resourceCulture);
	}

	internal static string GetString186()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377226454), resourceCulture);
	}

	internal static string GetString187()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377226418), resourceCulture);
	}

	internal static string GetString188()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377226398), resourceCulture);
	}

	internal static string GetString189()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377226362), resourceCulture);
	}

	internal static string GetString190()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377226310), resourceCulture);
	}

	internal static string GetString191()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377226327), resourceCulture);
	}

	internal static string GetString192()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377226300), resourceCulture);
	}

	internal static string GetString193()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377226253), resourceCulture);
	}

	internal static string GetString194()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377226258), resourceCulture);
	}

	internal static string GetString195()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225186), resourceCulture);
	}

	internal static string GetString196()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225202), resourceCulture);
	}

	internal static string GetString197()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225154), resourceCulture);
	}

	internal static string GetString198()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225170), resourceCulture);
	}

	internal static string GetString199()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225126), resourceCulture);
	}

	internal static string GetString200()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225098), resourceCulture);
	}

	internal static string GetString201()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225118), resourceCulture);
	}

	internal static string GetString202()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225058), resourceCulture);
	}

	internal static string GetString203()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225076), resourceCulture);
	}

	internal static string GetString204()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225030), resourceCulture);
	}

	internal static string GetString205()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225048), resourceCulture);
	}

	internal static string GetString206()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225018), resourceCulture);
	}

	internal static string GetString207()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224975), resourceCulture);
	}

	internal static string GetString208()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224984), resourceCulture);
	}

	internal static string GetString209()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224957), resourceCulture);
	}

	internal static string GetString210()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224902), resourceCulture);
	}

	internal static string GetString211()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224865), resourceCulture);
	}

	internal static string GetString212()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224887), resourceCulture);
	}

	internal static string GetString213()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224861), resourceCulture);
	}

	internal static string GetString214()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224803), resourceCulture);
	}

	internal static string GetString215()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224777), resourceCulture);
	}

	internal static string GetString216()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224800), resourceCulture);
	}

	internal static string GetString217()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224739), resourceCulture);
	}

	internal static string GetString218()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224714), resourceCulture);
	}

	internal static string GetString219()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377224733), resourceCulture);
	}

	internal static string GetString220()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225722), resourceCulture);
	}

	internal static string GetString221()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225667), resourceCulture);
	}

	internal static string GetString222()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225648), resourceCulture);
	}

	internal static string GetString223()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225609), resourceCulture);
	}

	internal static string GetString224()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225630), resourceCulture);
	}

	internal static string GetString225()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225583), resourceCulture);
	}

	internal static string GetString226()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225588), resourceCulture);
	}

	internal static Bitmap GetBitmap009()
	{
		object objectx = GetResourceManager().GetObject(StringLookup.GetString(-1377225541), resourceCulture);
		return (Bitmap)objectx;
	}

	internal static string GetString227()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225559), resourceCulture);
	}

	internal static string GetString228()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225528), resourceCulture);
	}

	internal static string GetString229()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225493), resourceCulture);
	}

	internal static string GetString230()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225462), resourceCulture);
	}

	internal static string GetString231()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225427), resourceCulture);
	}

	internal static string GetString232()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225384), resourceCulture);
	}

	internal static string GetString233()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225353), resourceCulture);
	}

	internal static string GetString234()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225374), resourceCulture);
	}

	internal static string GetString235()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225327), resourceCulture);
	}

	internal static string GetString236()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225333), resourceCulture);
	}

	internal static string GetString237()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225307), resourceCulture);
	}

	internal static string GetString238()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225249), resourceCulture);
	}

	internal static string GetString239()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225271), resourceCulture);
	}

	internal static string GetString240()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377225248), resourceCulture);
	}

	internal static string GetString241()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377228261), resourceCulture);
	}

	internal static string GetString242()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377228238), resourceCulture);
	}

	internal static string GetString243()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377228243), resourceCulture);
	}

	internal static string GetString244()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377228220), resourceCulture);
	}

	internal static string GetString245()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377228161), resourceCulture);
	}

	internal static string GetString246()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377228138), resourceCulture);
	}

	internal static string GetString247()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377228159), resourceCulture);
	}

	internal static string GetString248()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377228123), resourceCulture);
	}

	internal static string GetString249()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377228077), resourceCulture);
	}

	internal static string GetString250()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377228095), resourceCulture);
	}

	internal static string GetString251()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377228062), resourceCulture);
	}

	internal static string GetString252()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377228016), resourceCulture);
	}

	internal static string GetString253()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377228031), resourceCulture);
	}

	internal static Bitmap GetBitmap010()
	{
		object objectx = GetResourceManager().GetObject(StringLookup.GetString(-1377227969), resourceCulture);
		return (Bitmap)objectx;
	}

	internal static string GetString254()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377227987), resourceCulture);
	}

	internal static string GetString255()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377227955), resourceCulture);
	}

	internal static string GetString256()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377227923), resourceCulture);
	}

	internal static string GetString257()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377227891), resourceCulture);
	}

	internal static string GetString258()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377227859), resourceCulture);
	}

	internal static string GetString259()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377227830), resourceCulture);
	}

	internal static string GetString260()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377227797), resourceCulture);
	}

	internal static string GetString261()
	{
		return GetResourceManager().GetString(StringLookup.GetString(-1377228792), resourceCulture);
	}
}

// Tests of the scenery, effects and helpers: the sea and the props from the start, then
// the rules that can break.
using System.Linq;
using Example;
using MISANOR.OneClickCarCreator;
using Solvedor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class SceneryTests
	{
		/// <summary>
		/// Engine.Objects also holds inactive objects, which Shown in the on-foot tests has to
		/// filter out. First throws when no object has the name.
		/// </summary>
		static Transform Find(string name) { return Engine.Objects.First(g => g.name == name).transform; }

		[Fact]
		public void SeaIsTintedScrollsAndTakesTheSunFromTheStart()
		{
			using (Run run = new Run())
			{
				run.Reach(3);
				GameObject sea = GameObject.Find("MainSea");
				// Renderer.material gives the sea its own material, which must carry
				// WaterManager's colour. In the default low quality no _WATER grid exists.
				Material own = sea.GetComponent<Renderer>().material;
				Assert.Equal(sea.GetComponent<WaterManager>().waterColor, own.color);
				Assert.Null(GameObject.Find("_WATER"));
				float x = own.mainTextureOffset.x;
				run.Frames(10);
				// Ten frames move the offset by exactly 0.004 (0.2 * 0.02), checked to 4 decimals.
				Assert.Equal(x + 0.2f * 0.02f, own.mainTextureOffset.x, 4);
				Color sun = sea.GetComponent<WaterBase>().sharedMaterial.GetColor("_WorldLightDir");
				// The shared water material holds the sun's forward vector in the r, g and b of
				// _WorldLightDir.
				Assert.Equal(Find("Sun").forward, new Vector3(sun.r, sun.g, sun.b));
				run.NoErrors();
			}
		}

		[Fact]
		public void HighQualitySeaIsAColouredTileGridThatFollowsIt()
		{
			using (Run run = new Run(setup: () => GameConfiguration.LOW_QUALITY_MODE = false))
			{
				run.Reach(3);
				Transform sea = Find("MainSea"), grid = Find("_WATER");
				Assert.False(sea.GetComponent<Renderer>().enabled);
				// Sixteen tiles each carry WaterBase, SpecularLighting and PlanarReflection, but
				// the whole grid has only one GerstnerDisplace. Each tile's specular colour is the
				// sea's water colour.
				Assert.Equal(16, grid.childCount);
				Transform first = grid.GetChild(0);
				Assert.True(first.GetComponent<WaterBase>() && first.GetComponent<SpecularLighting>() && first.GetComponent<PlanarReflection>());
				Assert.Single(grid.GetComponentsInChildren<GerstnerDisplace>());
				Color water = sea.GetComponent<WaterManager>().waterColor;
				Assert.All(grid.Cast<Transform>(), t => Assert.Equal(water, t.GetComponent<Renderer>().material.GetColor("_SpecularColor")));
				// After the sea moves 50 in x, the grid follows within one frame.
				sea.position += new Vector3(50, 0, 0);
				run.Frames(1);
				Assert.Equal(sea.position, grid.position);

				Assert.True(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_ON"));
				// Disabling the displacer switches the global keyword from ON to OFF at once, with
				// no frame in between.
				first.GetComponent<GerstnerDisplace>().enabled = false;
				Assert.True(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_OFF") && !Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_ON"));
				run.NoErrors();
			}
		}

		[Fact]
		public void PropsBlinkPulseTurnAndSwitchOnFromTheStart()
		{
			using (Run run = new Run())
			{
				run.Reach(1);
				Assert.True(Find("MainMenuSound").GetComponent<AudioSource>().isPlaying);
				Light a = Find("GarageLight").GetComponent<Light>(), b = Find("GarageLight2").GetComponent<Light>();
				Transform button = Object.FindObjectOfType<ButtonScaler>().transform, cam = Find("GarageCamera");
				float on = 0, smallest = 9, largest = 0;
				// Over 50 frames the two garage lights always differ, and the first is on 24 to 26
				// times. The button's x scale spans exactly 1 to 1.1, and the camera stays within
				// 5 degrees of facing its parent.
				for (int i = 0; i < 50; i++)
				{
					run.Frames(1);
					Assert.NotEqual(a.enabled, b.enabled);
					on += a.enabled ? 1 : 0;
					smallest = Mathf.Min(smallest, button.localScale.x);
					largest = Mathf.Max(largest, button.localScale.x);
					Assert.True(Vector3.Angle(cam.forward, cam.parent.position - cam.position) < 5);
				}
				Assert.InRange(on, 24, 26);
				Assert.Equal(1f, smallest, 3);
				Assert.Equal(1.1f, largest, 3);

				// In the city: street lights, fog, 3 laps and a minimap image that shows the
				// minimap camera's render texture. Back in scene 1 the menu sound is no longer
				// playing.
				SceneConnector.SCENE_CONNECTOR.GoToLevel(3, 0);
				run.Frames(6);
				Assert.True(Find("StreetLights").gameObject.activeSelf);
				Assert.True(RenderSettings.fog);
				Assert.Equal(3, City.CarManager.GetActualTotalLaps());
				RawImage map = Find("MiniMapView").GetComponent<RawImage>();
				Assert.True(map.enabled && map.texture == City.MiniMapCamera.targetTexture && map.texture);
				Assert.NotNull(Object.FindObjectOfType<Config>());

				SceneConnector.SCENE_CONNECTOR.GoToLevel(1, 0);
				run.Frames(6);
				Assert.False(Find("MainMenuSound").GetComponent<AudioSource>().isPlaying);
				run.NoErrors();
			}
		}

		[Theory]
		[InlineData("BurgerSign", 0)]
		[InlineData("TurbineBlades", 1)]
		[InlineData("RadarDish", 2)]
		public void RotatorTurnsAboutTheAxisOfItsMode(string prop, int mode)
		{
			using (Run run = new Run())
			{
				run.Reach(3);
				Transform t = Find(prop);
				Quaternion start = t.rotation;
				// Mode 0 turns about world up, 1 about its own forward, 2 about its own up. A turn
				// about an axis leaves that axis unchanged, so after 10 frames the axis must still
				// match. The position must not move and the turn must exceed 5 degrees.
				Vector3 axis = mode == 0 ? Vector3.up : mode == 1 ? t.forward : t.up, at = t.position;
				run.Frames(10);
				Assert.True(Quaternion.Angle(start, t.rotation) > 5);
				Assert.True(Vector3.Angle(axis, mode == 1 ? t.forward : t.up) < 0.1f && t.position == at);
			}
		}

		[Fact]
		public void BloodLastsASecondLabelsFaceTheCameraAndOverlaysFadeOut()
		{
			using (Run run = new Run())
			{
				run.Reach(3);
				// Blood must still be shown after 45 frames and gone by 55.
				CrowdGenerator.CROWD_GENERATOR.ShowNewBlood(new Vector3(3, 0, 3), false);
				GameObject blood = Engine.Objects.First(g => g.GetComponent<Blood>() && g.activeSelf);
				MainCharacter police = CrowdGenerator.CROWD_GENERATOR.policeList[0];
				police.gameObject.SetActive(true);
				run.Frames(45);
				Assert.True(blood.activeSelf);
				run.Frames(10);
				Assert.False(blood.activeSelf);
				Transform label = police.GetComponentInChildren<TextMesh>().transform;
				// The label sits 3.2 above the officer. Its forward points from the camera towards
				// it, within 1 degree.
				Assert.Equal(police.transform.position + 3.2f * Vector3.up, label.position);
				Assert.True(Vector3.Angle(label.forward, label.position - Camera.main.transform.position) < 1);
				Assert.Equal("....", label.GetComponent<TextMesh>().text);

				GuiElement overlay = Object.FindObjectOfType<GuiElement>();
				Vector3 home = overlay.transform.position;
				// One frame of a 0.6 fade leaves alpha 0.2. A second call moves the overlay to
				// 999999 on each axis, and passing true brings it back to where it was.
				overlay.SetFadingAndHide(0.6f, false);
				run.Frames(1);
				Assert.Equal(0.2f, overlay.GetComponent<GUITexture>().color.a, 3);
				overlay.SetFadingAndHide(0.6f, false);
				Assert.Equal(999999f * Vector3.one, overlay.transform.position);
				overlay.SetFadingAndHide(0.3f, true);
				Assert.Equal(home, overlay.transform.position);
				run.NoErrors();
			}
		}

		[Fact]
		public void StraightFunctionEndsOnlyPastItsEndAndLoopsOneUnitShort()
		{
			// A line from 0 to (10, 0, 0): moving exactly 10 doesn't end it, and only going past
			// the end does. Update wraps early: 8.5 plus 0.6 is 9.1, past 9, and the point is back
			// at the start.
			GenericStrightFunction line = new GenericStrightFunction();
			line.setAB(Vector3.zero, new Vector3(10, 0, 0));
			line.GetActualPoint();
			line.UpdateUntilEnd(10);
			Assert.False(line.EndState);
			line.UpdateUntilEnd(1);
			Assert.True(line.EndState);
			Assert.Equal(new Vector3(10, 0, 0), line.GetActualPoint());
			line.Restart();
			line.Update(8.5f);
			Assert.Equal(new Vector3(8.5f, 0, 0), line.GetActualPoint());
			line.Update(0.6f);
			Assert.Equal(Vector3.zero, line.GetActualPoint());
		}

		[Fact]
		public void ResurrectedOfficerGetsTheBonePosesSavedAtItsStart()
		{
			using (Run run = new Run())
			{
				run.Reach(3);
				MainCharacter police = CrowdGenerator.CROWD_GENERATOR.policeList[0];
				police.gameObject.SetActive(true);
				Transform hand = police.transform.Find("RightHand");
				// The hand's offset from the officer, taken before the 5 frames that run Start;
				// the check expects Resurrect to restore it after the hand is moved up.
				Vector3 pose = hand.position - police.transform.position;
				run.Frames(5);
				hand.position += Vector3.up;
				police.Resurrect(false, Vector3.zero);
				// Back where it was at Start, beside the officer, who stays where he is.
				Assert.True(Vector3.Distance(police.transform.position + pose, hand.position) < 0.001f);
				run.NoErrors();
			}
		}
	}
}

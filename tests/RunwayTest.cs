/*
 * Drives the runway where models walk in, show a mission board asking for a count of one piece
 * type, and walk off. Build wires a board of five skins, two inactive models and the count text,
 * then runs one frame. Each test then advances time with Host.Run and checks the board, the
 * mission count, and the walking and cleared counters. Asked reads back which skin matches the
 * model's mission sprite, so tests can count down the right type.
 */
using UnityEngine;
using Xunit;

public class RunwayTest : GameTest
{
	/// <summary>
	/// Set by Build; each test calls Build before touching it.
	/// </summary>
	ModelWalking cRunway_;
	GameObject[] aSkins_ = new GameObject[5];

	// The runway as Unity loads it: the board with five piece skins, two models waiting off the
	// runway, the cleared count and the particle; the first frame sets the first model walking.
	void Build()
	{
		S.Counters();
		GameObject runway = S.Root("Runway", "Particle", "Count:tk2dTextMesh");
		GameSystem board = S.Add<GameSystem>(runway, "Board");
		// Five active types, one per skin, which is why Asked must land in 0 to 4.
		board.NumOfActiveType = aSkins_.Length;
		// The piece type holds the aSkins_ array itself, still empty here; the loop below fills
		// it, and Asked searches the same array.
		board.pieceTypes = new[] { new PieceType { skin = aSkins_ } };
		for (int i = 0; i < aSkins_.Length; i++)
		{
			tk2dSprite skin = S.Add<tk2dSprite>(runway, "Board/Skin" + i);
			// Each skin gets sprite piece0 to piece4, the ids Asked compares against.
			skin.spriteId = skin.GetSpriteIdByName("piece" + i);
			aSkins_[i] = skin.gameObject;
		}
		cRunway_ = S.Add<ModelWalking>(runway);
		cRunway_.RGameSystem = board;
		cRunway_.ClearCountText = S.Get<tk2dTextMesh>(runway, "Count");
		cRunway_.pf_RunwayParticle = S.Find(runway, "Particle");
		cRunway_.pf_RunwayParticle.SetActive(false);
		cRunway_.Models = new[] { Model(runway, "Model0"), Model(runway, "Model1") };
		// Activated only after every field is set, as a loaded scene would be.
		runway.SetActive(true);
		Host.Step();
	}

	static Model Model(GameObject runway, string name)
	{
		// Creates the Mission subtree with Num1's sprite first, so the S.Get for Num1 below finds
		// a component.
		S.Path(runway, name + "/Board/Mission/Num1:tk2dSprite");
		S.Add<AudioSource>(runway, name);
		Model model = S.Add<Model>(runway, name);
		model.MissionBoard = S.Path(runway, name + "/Board:tk2dSprite");
		model.MissionObject = S.Add<tk2dSprite>(runway, name + "/Board/Mission/Object");
		// Starts on a sprite named apart from the five pieces, so Asked matches nothing until the
		// model takes on a piece.
		model.MissionObject.spriteId = model.MissionObject.GetSpriteIdByName("mission");
		model.MissionNumSprite = new[] { S.Add<tk2dSprite>(runway, name + "/Board/Mission/Num0"), S.Get<tk2dSprite>(runway, name + "/Board/Mission/Num1") };
		model.Eye = S.Add<tk2dSpriteAnimator>(runway, name + "/Head/Eye");
		model.mouth = S.Add<tk2dSpriteAnimator>(runway, name + "/Head/Mouth");
		model.Head = S.Find(runway, name + "/Head");
		model.ModelObject = S.Path(runway, name + "/Body");
		model.MissionBoard.SetActive(false);
		// Starts at x 20; a model that has walked off sits at x -20, as the tests check.
		model.transform.localPosition = new Vector3(20f, 0f, 0f);
		// Inactive until the runway brings it on; the second model stays so until the first
		// leaves.
		model.gameObject.SetActive(false);
		return model;
	}

	// The piece type the model asks for, found by its board's sprite.
	int Asked(Model model)
	{
		// FindIndex gives -1 when no skin shares the mission sprite's id, which the range checks
		// reject.
		return System.Array.FindIndex(aSkins_, skin => skin.GetComponent<tk2dSprite>().spriteId == model.MissionObject.spriteId);
	}

	[Fact]
	public void ModelShowsItsMissionTurnsHidesItAndWalksOffAtTheEnd()
	{
		Build();
		Model model = cRunway_.Models[0];
		// Times count from the first frame. The board is still hidden at 2.4 s and shown by 2.6 s,
		// with a count of 6 to 9 drawn as count + "g" (7 shows 7g) and the second digit hidden.
		Host.Run(2.4f);
		Assert.False(model.MissionBoard.activeSelf);
		Host.Run(0.2f);
		Assert.True(model.MissionBoard.activeSelf);
		Assert.InRange(model.MissionCount, 6, 9);
		Assert.Equal(model.MissionCount + "g", model.MissionNumSprite[0].CurrentSprite.name);
		Assert.False(model.MissionNumSprite[1].gameObject.activeSelf);
		Assert.InRange(Asked(model), 0, 4);

		// At 12.4 s the board is unflipped; by 12.6 s its x scale is -1 and the Mission child sits
		// at x 7.
		Host.Run(9.8f);
		Assert.Equal(Vector3.one, model.MissionBoard.GetComponent<tk2dSprite>().scale);
		Host.Run(0.2f);
		Assert.Equal(new Vector3(-1f, 1f, 1f), model.MissionBoard.GetComponent<tk2dSprite>().scale);
		Assert.Equal(new Vector3(7f, 0f, 0f), model.MissionBoard.transform.Find("Mission").localPosition);
		// The board stays up at 16.9 s and is gone by 17.1 s.
		Host.Run(4.3f);
		Assert.True(model.MissionBoard.activeSelf);
		Host.Run(0.2f);
		Assert.False(model.MissionBoard.activeSelf);

		// At 19.9 s no model has finished walking; by 20.1 s the first stands at x -20, the
		// walking count is 1 and the second model is active.
		Host.Run(2.8f);
		Assert.Equal(0, cRunway_.WalkingModelCount);
		Assert.False(cRunway_.Models[1].gameObject.activeSelf);
		Host.Run(0.2f);
		Assert.Equal(-20f, model.transform.position.x);
		Assert.Equal(1, cRunway_.WalkingModelCount);
		Assert.True(cRunway_.Models[1].gameObject.activeSelf);
	}

	[Fact]
	public void MissionCountDownLowersOnlyTheAskedTypeWhileTheBoardShows()
	{
		Build();
		Model model = cRunway_.Models[0];
		// At 0.1 s the board is not yet shown, so even the asked type is refused and the count
		// stays.
		Host.Run(0.1f);
		int asked = Asked(model);
		int count = model.MissionCount;
		Assert.False(model.MissionCountDown(asked));
		Assert.Equal(count, model.MissionCount);

		Host.Run(2.5f);
		// At 2.6 s the board shows: every other type returns false and leaves the count, and only
		// the asked type lowers it by one and redraws the digit.
		for (int other = 0; other < aSkins_.Length; other++)
		{
			Assert.True(other == asked || !model.MissionCountDown(other));
		}
		Assert.Equal(count, model.MissionCount);
		Assert.True(model.MissionCountDown(asked));
		Assert.Equal(count - 1, model.MissionCount);
		Assert.Equal(count - 1 + "g", model.MissionNumSprite[0].CurrentSprite.name);
	}

	[Fact]
	public void ClearedMissionCountsHidesTheBoardAndWalksTheModelOffOnce()
	{
		Build();
		Model model = cRunway_.Models[0];
		Host.Run(2.6f);
		int asked = Asked(model);
		// Counts down once per unit, and the cleared count stays 0 until the last call; a count of
		// 7 takes seven calls and only then becomes 1.
		for (int count = model.MissionCount; count > 0; count--)
		{
			Assert.Equal(0, cRunway_.ClearModelCount);
			Assert.True(model.MissionCountDown(asked));
		}
		Assert.Equal(1, cRunway_.ClearModelCount);

		// 0.25 s after clearing, the board is hidden and the text reads 1, but the walk-off has
		// not finished; 1.6 s later the model is at x -20 and the next model is out.
		Host.Run(0.25f);
		Assert.False(model.MissionBoard.activeSelf);
		Assert.Equal("1", cRunway_.ClearCountText.text);
		Assert.Equal(0, cRunway_.WalkingModelCount);
		Host.Run(1.6f);
		Assert.Equal(-20f, model.transform.position.x);
		Assert.Equal(1, cRunway_.WalkingModelCount);
		Assert.True(cRunway_.Models[1].gameObject.activeSelf);

		// Past the end of the first walk: the cancelled walk does not count the model again.
		Host.Run(18f);
		Assert.Equal(1, cRunway_.WalkingModelCount);
	}
}

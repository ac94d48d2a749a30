/*
 * Runs a scripted tutorial as a step machine. mStep holds the number of the next step, and each
 * StartStep call does that step's UIManager work and then sets mStep to the following step.
 * NextStep just runs StartStep(mStep), so the tutorial moves forward whenever something calls
 * NextStep: CubeManager once its NewHandEvent is set to NextStep, or Unity's InvokeRepeating timer
 * in two places. Steps come in per-stage blocks (0–15, 20–30, 40–46, 60–71, 80–84, 100–106). Every
 * block after the first opens with a step that waits for the matching AnimalBoard stage, and each
 * block's last step stores the next block's number in GPlayer.NewHandStep.
 */
using UnityEngine;

public class NewHandManager : MonoSingleton<NewHandManager> {
    /// <summary>
    /// Number of the step the next NextStep call runs. Most cases overwrite it with the step that
    /// follows, but guarded entry steps that return early leave it unchanged, and so does step 99.
    /// </summary>
    private byte mStep;
    public NewHandManager() {
    }
    /// <summary>
    /// True only when UI component 1 exists and its GameObject is active; entry steps use it so a
    /// block begins only once that UI is showing.
    /// </summary>
    private bool CheckStageStart() {
        UnityEngine.Component stageUI = MonoSingleton<UIManager>.Inst.GetUIComponent(1);
        if (stageUI != null && stageUI.gameObject.activeSelf) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Runs step no and then advances mStep. A number with no case (for example 16 to 19, or 110)
    /// matches nothing and changes nothing, so NextStep does nothing once step 106 has set mStep to
    /// 110.
    /// </summary>
    public void StartStep(byte no) {
        switch (no) {
        case 0:
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{0});
            MonoSingleton<UIManager>.Inst.OpenUI(42, new object[]{134});
            // Step 0 has no stage or UI guard, unlike the entry steps of the later blocks.
            mStep = 1;
            break;
        case 1:
            MonoSingleton<UIManager>.Inst.CloseUI(39);
            MonoSingleton<UIManager>.Inst.CloseUI(42);
            MonoSingleton<UIManager>.Inst.NewHandMode(1, -1, -1);
            mStep = 2;
            break;
        case 2:
            MonoSingleton<UIManager>.Inst.NewHandMode(-3, -1, -1);
            MonoSingleton<UIManager>.Inst.NewHandMode(2, -1, -1);
            mStep = 3;
            break;
        case 3:
            MonoSingleton<UIManager>.Inst.NewHandMode(-4, -1, -1);
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{0});
            MonoSingleton<UIManager>.Inst.OpenUI(42, new object[]{142});
            mStep = 4;
            break;
        case 4:
            MonoSingleton<UIManager>.Inst.CloseUI(42);
            MonoSingleton<UIManager>.Inst.NewHandMode(3, -1, -1);
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{1});
            // The object array's shape differs per UI id: id 40 gets four values here, while ids
            // 42, 59 and 60 get one or three.
            MonoSingleton<UIManager>.Inst.OpenUI(40, new object[]{-20, 20, 100, true});
            mStep = 5;
            break;
        case 5:
            MonoSingleton<UIManager>.Inst.NewHandMode(-1, -1, -1);
            MonoSingleton<UIManager>.Inst.NewHandMode(10, -1, -1);
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{2});
            MonoSingleton<UIManager>.Inst.OpenUI(40, new object[]{-20, 20, 102, true});
            mStep = 6;
            break;
        case 6:
            MonoSingleton<UIManager>.Inst.CloseUI(40);
            MonoSingleton<UIManager>.Inst.NewHandMode(-9, -1, -1);
            MonoSingleton<UIManager>.Inst.NewHandMode(4, 2, 3);
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{3});
            // These boxed values are doubles, not ints like the other calls, and unboxing a boxed
            // double as int throws an InvalidCastException.
            MonoSingleton<UIManager>.Inst.OpenUI(58, new object[]{-15d, -320d, 103, false});
            // From here CubeManager can advance the tutorial by invoking this delegate; it stays
            // assigned through steps 7 to 11 until step 12 sets it to null.
            MonoSingleton<CubeManager>.Inst.NewHandEvent = NextStep;
            mStep = 7;
            break;
        case 7:
            MonoSingleton<UIManager>.Inst.CloseUI(58);
            MonoSingleton<UIManager>.Inst.NewHandMode(-5, 2, 3);
            MonoSingleton<UIManager>.Inst.OpenUI(40, new object[]{-15, -320, 104, true});
            mStep = 8;
            break;
        case 8:
            MonoSingleton<UIManager>.Inst.CloseUI(40);
            MonoSingleton<UIManager>.Inst.NewHandMode(3, -1, -1);
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{4});
            MonoSingleton<UIManager>.Inst.OpenUI(59, new object[]{-20, -20, 105});
            mStep = 9;
            break;
        case 9:
            MonoSingleton<UIManager>.Inst.CloseUI(59);
            MonoSingleton<UIManager>.Inst.NewHandMode(-1, -1, -1);
            MonoSingleton<UIManager>.Inst.NewHandMode(4, 3, 3);
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{5});
            MonoSingleton<UIManager>.Inst.OpenUI(40, new object[]{-18, -295, 106, false});
            mStep = 10;
            break;
        case 10:
            MonoSingleton<UIManager>.Inst.NewHandMode(-5, 3, 3);
            MonoSingleton<UIManager>.Inst.NewHandMode(4, 4, 3);
            MonoSingleton<UIManager>.Inst.CloseUI(40);
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{6});
            // UI 41 is opened through OpenUI041 with typed float and uint arguments instead of an
            // object array; step 11 closes it by id.
            MonoSingleton<UIManager>.Inst.OpenUI041(-18f, -295f, 107u);
            mStep = 11;
            break;
        case 11:
            MonoSingleton<UIManager>.Inst.CloseUI(41);
            MonoSingleton<UIManager>.Inst.NewHandMode(-5, 4, 3);
            mStep = 12;
            break;
        case 12:
            MonoSingleton<UIManager>.Inst.NewHandMode(7, -1, -1);
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{7});
            MonoSingleton<UIManager>.Inst.OpenUI(40, new object[]{0, 125, 108, true});
            // Clearing the delegate stops CubeManager from advancing the tutorial; steps 13 to 15
            // then move only when NextStep is called directly.
            MonoSingleton<CubeManager>.Inst.NewHandEvent = null;
            mStep = 13;
            break;
        case 13:
            MonoSingleton<UIManager>.Inst.CloseUI(40);
            MonoSingleton<UIManager>.Inst.NewHandMode(-1, -1, -1);
            MonoSingleton<UIManager>.Inst.NewHandMode(8, -1, -1);
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{8});
            MonoSingleton<UIManager>.Inst.OpenUI(60, new object[]{0, -140, 109});
            mStep = 14;
            break;
        case 14:
            MonoSingleton<UIManager>.Inst.NewHandMode(-1, -1, -1);
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{0});
            MonoSingleton<UIManager>.Inst.CloseUI(60);
            MonoSingleton<UIManager>.Inst.OpenUI(42, new object[]{110});
            mStep = 15;
            break;
        case 15:
            MonoSingleton<UIManager>.Inst.CloseUI(39);
            MonoSingleton<UIManager>.Inst.CloseUI(42);
            // End of the first block: mStep jumps to 20 and is stored in GPlayer.NewHandStep, so
            // the next NextStep runs the guarded entry step 20.
            mStep = 20;
            WelbeTec.DesignPattern.Singleton<GPlayer>.Inst.NewHandStep = mStep;
            break;
        case 20:
            // Entry guard: if the board is not on stage 2 or the stage UI is not active, the
            // return leaves mStep at 20, so a later NextStep retries this check. Entry steps 40,
            // 60, 80 and 100 work the same way with their own stage numbers.
            if (WelbeTec.DesignPattern.Singleton<AnimalBoard>.Inst.NowStageNo != 2) {
                return;
            }
            if (!CheckStageStart()) {
                return;
            }
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{0});
            MonoSingleton<UIManager>.Inst.OpenUI(42, new object[]{143});
            mStep = 21;
            break;
        case 21:
            MonoSingleton<UIManager>.Inst.CloseUI(39);
            MonoSingleton<UIManager>.Inst.CloseUI(42);
            MonoSingleton<UIManager>.Inst.NewHandMode(4, 3, 2);
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{9});
            MonoSingleton<UIManager>.Inst.OpenUI(43, new object[]{0, -242, 111});
            // The delegate set here lasts through steps 22 to 28 and is cleared in step 29.
            MonoSingleton<CubeManager>.Inst.NewHandEvent = NextStep;
            mStep = 22;
            break;
        case 22:
            MonoSingleton<UIManager>.Inst.CloseUI(43);
            MonoSingleton<UIManager>.Inst.CloseUI(39);
            MonoSingleton<UIManager>.Inst.NewHandMode(-5, 3, 2);
            MonoSingleton<UIManager>.Inst.NewHandMode(4, 6, 5);
            // UI 45 is opened through its own typed method and closed by id in step 23.
            MonoSingleton<UIManager>.Inst.OpenUI045(0);
            MonoSingleton<UIManager>.Inst.OpenUI(44, new object[]{0, -390, 112});
            mStep = 23;
            break;
        case 23:
            MonoSingleton<UIManager>.Inst.CloseUI(44);
            MonoSingleton<UIManager>.Inst.CloseUI(45);
            MonoSingleton<UIManager>.Inst.NewHandMode(-5, 6, 5);
            MonoSingleton<UIManager>.Inst.NewHandMode(4, 5, 3);
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{10});
            MonoSingleton<UIManager>.Inst.OpenUI(40, new object[]{0, -280, 113, false});
            mStep = 24;
            break;
        case 24:
            MonoSingleton<UIManager>.Inst.NewHandMode(-5, 5, 3);
            MonoSingleton<UIManager>.Inst.CloseUI(40);
            MonoSingleton<UIManager>.Inst.CloseUI(39);
            mStep = 25;
            break;
        case 25:
            MonoSingleton<UIManager>.Inst.NewHandMode(4, 3, 2);
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{11});
            MonoSingleton<UIManager>.Inst.OpenUI(61, new object[]{0, -340, 114, false});
            mStep = 26;
            break;
        case 26:
            MonoSingleton<UIManager>.Inst.CloseUI(61);
            MonoSingleton<UIManager>.Inst.NewHandMode(-5, 3, 2);
            MonoSingleton<UIManager>.Inst.NewHandMode(4, 6, 4);
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{12});
            MonoSingleton<UIManager>.Inst.OpenUI(40, new object[]{20, -364, 115, false});
            mStep = 27;
            break;
        case 27:
            MonoSingleton<UIManager>.Inst.CloseUI(40);
            MonoSingleton<UIManager>.Inst.NewHandMode(-5, 6, 4);
            MonoSingleton<UIManager>.Inst.NewHandMode(4, 6, 3);
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{13});
            MonoSingleton<UIManager>.Inst.OpenUI(62, new object[]{0, 185, 116, false});
            mStep = 28;
            break;
        case 28:
            MonoSingleton<UIManager>.Inst.NewHandMode(-5, 6, 3);
            MonoSingleton<UIManager>.Inst.CloseUI(62);
            MonoSingleton<UIManager>.Inst.CloseUI(39);
            mStep = 29;
            break;
        case 29:
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{0});
            MonoSingleton<UIManager>.Inst.OpenUI(42, new object[]{117});
            MonoSingleton<CubeManager>.Inst.NewHandEvent = null;
            mStep = 30;
            break;
        case 30:
            MonoSingleton<UIManager>.Inst.CloseUI(42);
            MonoSingleton<UIManager>.Inst.CloseUI(39);
            mStep = 40;
            WelbeTec.DesignPattern.Singleton<GPlayer>.Inst.NewHandStep = mStep;
            break;
        case 40:
            if (WelbeTec.DesignPattern.Singleton<AnimalBoard>.Inst.NowStageNo != 3) {
                return;
            }
            if (!CheckStageStart()) {
                return;
            }
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{0});
            MonoSingleton<UIManager>.Inst.OpenUI(42, new object[]{183});
            mStep = 41;
            break;
        case 41:
            MonoSingleton<UIManager>.Inst.CloseUI(42);
            MonoSingleton<UIManager>.Inst.NewHandMode(4, 2, 2);
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{14});
            MonoSingleton<UIManager>.Inst.OpenUI(63, new object[]{-20, -243, 189, false});
            // Assigned here and again in steps 42 and 43, then cleared in step 44.
            MonoSingleton<CubeManager>.Inst.NewHandEvent = NextStep;
            mStep = 42;
            break;
        case 42:
            MonoSingleton<UIManager>.Inst.CloseUI(63);
            MonoSingleton<UIManager>.Inst.NewHandMode(-5, 2, 2);
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{15});
            MonoSingleton<UIManager>.Inst.OpenUI(40, new object[]{0, -370, 173, false});
            MonoSingleton<UIManager>.Inst.NewHandMode(4, 5, 4);
            MonoSingleton<CubeManager>.Inst.NewHandEvent = NextStep;
            mStep = 43;
            break;
        case 43:
            MonoSingleton<UIManager>.Inst.CloseUI(40);
            MonoSingleton<UIManager>.Inst.NewHandMode(-5, 5, 4);
            MonoSingleton<UIManager>.Inst.OpenUI(64, new object[]{0, 220, 174, false});
            MonoSingleton<UIManager>.Inst.NewHandMode(4, 5, 3);
            MonoSingleton<CubeManager>.Inst.NewHandEvent = NextStep;
            mStep = 44;
            break;
        case 44:
            MonoSingleton<UIManager>.Inst.CloseUI(64);
            MonoSingleton<UIManager>.Inst.CloseUI(39);
            MonoSingleton<UIManager>.Inst.NewHandMode(-5, 5, 3);
            MonoSingleton<CubeManager>.Inst.NewHandEvent = null;
            // Starts a Unity timer that calls NextStep by name after 1.5 s. That call runs step
            // 45, which cancels the 2 s repeat before it fires, so along this path the timer fires
            // only once.
            base.InvokeRepeating("NextStep", 1.5f, 2f);
            mStep = 45;
            break;
        case 45:
            // Stops the timer started in step 44; without this the timer would keep calling
            // NextStep every 2 seconds and run steps 46, 60 and onward by itself.
            base.CancelInvoke("NextStep");
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{0});
            MonoSingleton<UIManager>.Inst.OpenUI(42, new object[]{131});
            mStep = 46;
            break;
        case 46:
            MonoSingleton<UIManager>.Inst.CloseUI(42);
            MonoSingleton<UIManager>.Inst.CloseUI(39);
            mStep = 60;
            WelbeTec.DesignPattern.Singleton<GPlayer>.Inst.NewHandStep = mStep;
            break;
        case 60:
            if (WelbeTec.DesignPattern.Singleton<AnimalBoard>.Inst.NowStageNo != 4) {
                return;
            }
            if (!CheckStageStart()) {
                return;
            }
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{0});
            MonoSingleton<UIManager>.Inst.OpenUI(42, new object[]{118});
            mStep = 61;
            break;
        case 61:
            MonoSingleton<UIManager>.Inst.CloseUI(42);
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{16});
            MonoSingleton<UIManager>.Inst.OpenUI(40, new object[]{0, -400, 198, false});
            MonoSingleton<UIManager>.Inst.NewHandMode(4, 3, 5);
            // The delegate set here is set again in step 63 and cleared in step 69.
            MonoSingleton<CubeManager>.Inst.NewHandEvent = NextStep;
            mStep = 62;
            break;
        case 62:
            MonoSingleton<UIManager>.Inst.NewHandMode(-5, 3, 5);
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{16});
            MonoSingleton<UIManager>.Inst.OpenUI(40, new object[]{0, -400, 197, false});
            MonoSingleton<UIManager>.Inst.NewHandMode(4, 4, 5);
            mStep = 63;
            break;
        case 63:
            MonoSingleton<UIManager>.Inst.NewHandMode(-5, 4, 5);
            MonoSingleton<UIManager>.Inst.CloseUI(40);
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{16});
            MonoSingleton<UIManager>.Inst.OpenUI(47, new object[]{0, -424, 120});
            MonoSingleton<UIManager>.Inst.NewHandMode(4, 5, 5);
            MonoSingleton<CubeManager>.Inst.NewHandEvent = NextStep;
            mStep = 64;
            break;
        case 64:
            MonoSingleton<UIManager>.Inst.NewHandMode(-5, 6, 6);
            MonoSingleton<UIManager>.Inst.CloseUI(39);
            MonoSingleton<UIManager>.Inst.CloseUI(47);
            mStep = 65;
            break;
        case 65:
            MonoSingleton<UIManager>.Inst.NewHandMode(-5, 5, 5);
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{24});
            MonoSingleton<UIManager>.Inst.OpenUI(40, new object[]{0, -380, 201, false});
            MonoSingleton<UIManager>.Inst.NewHandMode(4, 2, 5);
            mStep = 66;
            break;
        case 66:
            MonoSingleton<UIManager>.Inst.CloseUI(40);
            MonoSingleton<UIManager>.Inst.NewHandMode(-5, 2, 5);
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{25});
            MonoSingleton<UIManager>.Inst.OpenUI(65, new object[]{20, 80, 199, false});
            MonoSingleton<UIManager>.Inst.NewHandMode(4, 5, 5);
            mStep = 67;
            break;
        case 67:
            MonoSingleton<UIManager>.Inst.CloseUI(65);
            MonoSingleton<UIManager>.Inst.NewHandMode(-5, 5, 5);
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{26});
            MonoSingleton<UIManager>.Inst.OpenUI(40, new object[]{0, -390, 200, false});
            MonoSingleton<UIManager>.Inst.NewHandMode(4, 3, 5);
            mStep = 68;
            break;
        case 68:
            MonoSingleton<UIManager>.Inst.CloseUI(40);
            MonoSingleton<UIManager>.Inst.NewHandMode(-5, 3, 5);
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{26});
            MonoSingleton<UIManager>.Inst.OpenUI(66, new object[]{20, 80, 202, false});
            MonoSingleton<UIManager>.Inst.NewHandMode(4, 4, 5);
            mStep = 69;
            break;
        case 69:
            MonoSingleton<UIManager>.Inst.CloseUI(66);
            MonoSingleton<UIManager>.Inst.CloseUI(39);
            MonoSingleton<UIManager>.Inst.NewHandMode(-5, 4, 5);
            MonoSingleton<CubeManager>.Inst.NewHandEvent = null;
            // The same one-shot timer pattern as step 44, here with a 2 s first delay; step 70
            // cancels it.
            base.InvokeRepeating("NextStep", 2f, 2f);
            mStep = 70;
            break;
        case 70:
            base.CancelInvoke("NextStep");
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{0});
            MonoSingleton<UIManager>.Inst.OpenUI(42, new object[]{125});
            mStep = 71;
            break;
        case 71:
            MonoSingleton<UIManager>.Inst.CloseUI(39);
            MonoSingleton<UIManager>.Inst.CloseUI(42);
            mStep = 80;
            WelbeTec.DesignPattern.Singleton<GPlayer>.Inst.NewHandStep = mStep;
            break;
        case 80:
            if (WelbeTec.DesignPattern.Singleton<AnimalBoard>.Inst.NowStageNo != 5) {
                return;
            }
            if (!CheckStageStart()) {
                return;
            }
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{0});
            MonoSingleton<UIManager>.Inst.OpenUI(42, new object[]{282});
            mStep = 81;
            break;
        case 81:
            MonoSingleton<UIManager>.Inst.CloseUI(42);
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{27});
            MonoSingleton<UIManager>.Inst.OpenUI(40, new object[]{0, 0, 283, true});
            mStep = 82;
            break;
        case 82:
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{27});
            MonoSingleton<UIManager>.Inst.OpenUI(40, new object[]{0, 0, 284, true});
            mStep = 83;
            break;
        case 83:
            MonoSingleton<UIManager>.Inst.CloseUI(40);
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{0});
            MonoSingleton<UIManager>.Inst.OpenUI(42, new object[]{285});
            mStep = 84;
            break;
        case 84:
            MonoSingleton<UIManager>.Inst.CloseUI(39);
            MonoSingleton<UIManager>.Inst.CloseUI(42);
            // This block end moves to 99, the teardown step, instead of to an entry step, and
            // stores 99 in GPlayer.NewHandStep.
            mStep = 99;
            WelbeTec.DesignPattern.Singleton<GPlayer>.Inst.NewHandStep = mStep;
            break;
        // Destroys UI ids 39 to 45 and opens UI 53. It does not change mStep, so every further
        // NextStep call repeats this step.
        case 99:
            MonoSingleton<UIManager>.Inst.DestroyUI(39);
            MonoSingleton<UIManager>.Inst.DestroyUI(40);
            MonoSingleton<UIManager>.Inst.DestroyUI(41);
            MonoSingleton<UIManager>.Inst.DestroyUI(42);
            MonoSingleton<UIManager>.Inst.DestroyUI(43);
            MonoSingleton<UIManager>.Inst.DestroyUI(44);
            MonoSingleton<UIManager>.Inst.DestroyUI(45);
            MonoSingleton<UIManager>.Inst.OpenUI(53, new object[0]);
            break;
        // No case here sets mStep to 100, and mStep is private, so this block runs only after the
        // Step setter has been given 100.
        case 100:
            if (WelbeTec.DesignPattern.Singleton<AnimalBoard>.Inst.NowStageNo != 10) {
                return;
            }
            if (!CheckStageStart()) {
                return;
            }
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{0});
            MonoSingleton<UIManager>.Inst.OpenUI(42, new object[]{175});
            mStep = 101;
            break;
        case 101:
            MonoSingleton<UIManager>.Inst.CloseUI(42);
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{21});
            MonoSingleton<UIManager>.Inst.OpenUI(40, new object[]{0, 0, 176, true});
            mStep = 102;
            break;
        case 102:
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{22});
            MonoSingleton<UIManager>.Inst.OpenUI(40, new object[]{0, -250, 177, false});
            MonoSingleton<UIManager>.Inst.NewHandMode(4, 3, 2);
            // The delegate set here lasts through steps 103 and 104 and is cleared in step 105.
            MonoSingleton<CubeManager>.Inst.NewHandEvent = NextStep;
            mStep = 103;
            break;
        case 103:
            MonoSingleton<UIManager>.Inst.NewHandMode(-5, 3, 2);
            MonoSingleton<UIManager>.Inst.OpenUI(40, new object[]{0, -250, 178, false});
            MonoSingleton<UIManager>.Inst.NewHandMode(4, 3, 1);
            mStep = 104;
            break;
        case 104:
            MonoSingleton<UIManager>.Inst.NewHandMode(-5, 3, 1);
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{23});
            MonoSingleton<UIManager>.Inst.OpenUI(40, new object[]{0, -250, 179, false});
            MonoSingleton<UIManager>.Inst.NewHandMode(4, 2, 2);
            mStep = 105;
            break;
        case 105:
            MonoSingleton<UIManager>.Inst.CloseUI(40);
            MonoSingleton<UIManager>.Inst.NewHandMode(-5, 2, 2);
            MonoSingleton<UIManager>.Inst.OpenUI(39, new object[]{0});
            MonoSingleton<UIManager>.Inst.OpenUI(42, new object[]{180});
            MonoSingleton<CubeManager>.Inst.NewHandEvent = null;
            mStep = 106;
            break;
        case 106:
            MonoSingleton<UIManager>.Inst.CloseUI(39);
            MonoSingleton<UIManager>.Inst.CloseUI(42);
            mStep = 110;
            WelbeTec.DesignPattern.Singleton<GPlayer>.Inst.NewHandStep = mStep;
            break;
        }
    }
    /// <summary>
    /// Its name is passed as a string to InvokeRepeating and CancelInvoke in StartStep, so renaming
    /// it breaks those timers without a compile error.
    /// </summary>
    public void NextStep() {
        StartStep(mStep);
    }
    /// <summary>
    /// Exposes mStep with no range check. Setting a number that has no case makes NextStep do
    /// nothing, and setting an entry step such as 20 or 100 starts that block.
    /// </summary>
    public byte Step {
        get {
            return mStep;
        }
        set {
            mStep = value;
        }
    }
    /// <summary>
    /// A stage counts as in its tutorial while mStep is below the number of the following block.
    /// Example: with mStep 45, stage 3 gives true (45 &lt; 60) and stage 2 gives false (45 ≥ 40).
    /// Only the upper bound is checked, so mStep 5 gives true for stages 1, 2, 3, 4, 5 and 10, and
    /// mStep 99 still gives true for stage 10. Stage 5 uses 90, which the jump from step 84 to 99
    /// passes. Any other stage number returns false.
    /// </summary>
    public bool InNewHand(ushort stageNo) {
        switch (stageNo) {
        case 1:
            if (mStep < 20) {
                return true;
            }
            break;
        case 2:
            if (mStep < 40) {
                return true;
            }
            break;
        case 3:
            if (mStep < 60) {
                return true;
            }
            break;
        case 4:
            if (mStep < 80) {
                return true;
            }
            break;
        case 5:
            if (mStep < 90) {
                return true;
            }
            break;
        case 10:
            if (mStep < 110) {
                return true;
            }
            break;
        }
        return false;
    }
}

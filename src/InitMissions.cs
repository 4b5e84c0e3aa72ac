/*
 * Builds the fixed catalogue of 24 mission definitions into the shared Config.AllMissions list.
 * The list is emptied or created first. Each OneMission is then filled field by field and
 * appended, so list positions 0 to 23 hold Ids 1 to 24 in order. ManageMission reads this list: it
 * sizes its star table from Count, reads saved stars per entry Id, and indexes the list with the
 * result of Utils.MissionGetPosFromId. It has to run before ManageMission.Awake, which would
 * otherwise dereference a null or empty list.
 */
using UnityEngine;
using System.Collections.Generic;

public static class InitMissions
{

    /// <summary>
    /// Rebuilds the list rather than appending to it, so calling it again yields the same 24
    /// entries without duplicates. Any field an entry does not assign keeps whatever default
    /// OneMission gives it. For example, the SPRINT1 entries never set star3 or the sign strings.
    /// </summary>
    public static void setAllMissions()
    {
        // An existing list is cleared in place instead of being replaced, so any code holding a
        // reference to Config.AllMissions sees the new entries. A fresh list is created only when
        // the field is null.
        if (Config.AllMissions != null)
        {
            if (Config.AllMissions.Count > 0)
            {
                Config.AllMissions.Clear();
            }
        }
        else
        {
            Config.AllMissions = new List<OneMission>();
        }

        // Each entry is a new OneMission assigned to the same local variable. Reusing one object
        // instead would add the same instance several times, and later assignments would overwrite
        // earlier entries.
        OneMission OneMissionTmp = new OneMission();
        // ManageMission reads saved stars from PlayerPrefs under "mission_" + Id. Changing an Id
        // therefore changes its key, and stars stored under the old Id are no longer read.
        OneMissionTmp.Id = 1;
        OneMissionTmp.Type = OneMission.INITIAL_RESPONDER;
        OneMissionTmp.HasSB = false;
        OneMissionTmp.TypeSB = 0;
        // star3 and star2 are paired with starsigne3 and starsigne2 and labelled by starmsg and
        // starunite. Here both signs are ">" and star3 is the larger value, 10 against 5.
        // Count-based entries such as Id 6 use "=" with star3 the smaller value.
        OneMissionTmp.star3 = 10.0f;
        OneMissionTmp.star2 = 5.0f;
        OneMissionTmp.starsigne3 = ">";
        OneMissionTmp.starsigne2 = ">";
        OneMissionTmp.starmsg = "Timeleft";
        OneMissionTmp.starunite = "sec";
        OneMissionTmp.line1 = "Traffic Incident.";
        OneMissionTmp.line2 = "Get to the car crash.";
        OneMissionTmp.introCam1 = "Day 1 : First Responder";
        OneMissionTmp.introCam2 = "- Get to the location quickly.";
        OneMissionTmp.introCam3 = "- Radio back to HQ.";
        OneMissionTmp.opt1 = 40.0f;
        OneMissionTmp.opt2 = 1.0f;
        // With isGyrophare set, ManageMission calls myGyro.SetForceGyro(true) when this mission
        // launches, both in onClickLaunchMission and in the DirectLaunch path of Awake.
        OneMissionTmp.isGyrophare = true;
        Config.AllMissions.Add(OneMissionTmp);

        // Id 2, SPRINT1: sets star2 (45) and starmsg "Time" but no star3 or sign strings, like the
        // other SPRINT1 entries (Ids 10, 16 and 22). opt1 is 0 here and in Id 16, and 1 in Ids 10
        // and 22.
        OneMissionTmp = new OneMission();
        OneMissionTmp.Id = 2;
        OneMissionTmp.Type = OneMission.SPRINT1;
        OneMissionTmp.HasSB = false;
        OneMissionTmp.TypeSB = 0;
        OneMissionTmp.star2 = 45.0f;
        OneMissionTmp.starmsg = "Time";
        OneMissionTmp.starunite = "sec";
        OneMissionTmp.opt1 = 0.0f;
        OneMissionTmp.line1 = "Shortcuts";
        OneMissionTmp.line2 = "Offroad to the helipad.";
        OneMissionTmp.introCam1 = "- Get to the helipad fast!";
        OneMissionTmp.introCam2 = "- Time to go offroad!";
        OneMissionTmp.introCam3 = "- Don't touch the cones!";
        Config.AllMissions.Add(OneMissionTmp);

        // Id 3, FOLLOW1: opt1 and opt2 repeat star3 and star2 (30 and 45), as in Ids 13 and 23.
        // These FOLLOW1 entries have no isGyrophare and leave opt3 unset.
        OneMissionTmp = new OneMission();
        OneMissionTmp.Id = 3;
        OneMissionTmp.Type = OneMission.FOLLOW1;
        OneMissionTmp.HasSB = false;
        OneMissionTmp.TypeSB = 0;
        OneMissionTmp.star3 = 30.0f;
        OneMissionTmp.star2 = 45.0f;
        OneMissionTmp.starmsg = "Max Distance";
        OneMissionTmp.starunite = "m";
        OneMissionTmp.line1 = "Ground support.\t";
        OneMissionTmp.line2 = "Follow the chopper.";
        OneMissionTmp.introCam1 = "- Follow the chopper";
        OneMissionTmp.introCam2 = "- Find the secret meeting";
        OneMissionTmp.introCam3 = "- Don't fall behind";
        OneMissionTmp.opt1 = 30.0f;
        OneMissionTmp.opt2 = 45.0f;
        Config.AllMissions.Add(OneMissionTmp);

        // Id 4, FOLLOW1 with isGyrophare: opt1 is 28 while star3 is 25, the one FOLLOW1 entry
        // where they differ. opt3 is set to 1, as in Ids 17 and 21, the other FOLLOW1 entries with
        // isGyrophare.
        OneMissionTmp = new OneMission();
        OneMissionTmp.Id = 4;
        OneMissionTmp.Type = OneMission.FOLLOW1;
        OneMissionTmp.HasSB = false;
        OneMissionTmp.TypeSB = 0;
        OneMissionTmp.star3 = 25.0f;
        OneMissionTmp.star2 = 35.0f;
        OneMissionTmp.starmsg = "Max Distance";
        OneMissionTmp.starunite = "m";
        OneMissionTmp.line1 = "Tail the limo";
        OneMissionTmp.line2 = "Tail the limo.";
        OneMissionTmp.introCam1 = "- Follow the crime boss limo";
        OneMissionTmp.introCam2 = "- Don't hit the car";
        OneMissionTmp.introCam3 = "- Don't lose it";
        OneMissionTmp.opt1 = 28.0f;
        OneMissionTmp.opt2 = 35.0f;
        OneMissionTmp.isGyrophare = true;
        OneMissionTmp.opt3 = 1.0f;
        Config.AllMissions.Add(OneMissionTmp);

        // Id 5, first STICHING_OPERATION entry: counts stars collected with both signs "=" and no
        // unit. Ids 8 and 15 share these star values and differ only in text and opt1, which rises
        // 1, 2, 3 across the three.
        OneMissionTmp = new OneMission();
        OneMissionTmp.Id = 5;
        OneMissionTmp.Type = OneMission.STICHING_OPERATION;
        OneMissionTmp.HasSB = false;
        OneMissionTmp.TypeSB = 0;
        OneMissionTmp.star3 = 2.0f;
        OneMissionTmp.star2 = 1.0f;
        OneMissionTmp.starmsg = "Stars collected";
        OneMissionTmp.starunite = string.Empty;
        OneMissionTmp.starsigne2 = "=";
        OneMissionTmp.starsigne3 = "=";
        OneMissionTmp.line1 = "Sting Operation";
        OneMissionTmp.line2 = "Chase the criminal";
        OneMissionTmp.introCam1 = "- Wait for speed cam";
        OneMissionTmp.introCam2 = "- Ram the criminal";
        OneMissionTmp.introCam3 = "- Interrogate the driver";
        OneMissionTmp.opt1 = 1.0f;
        Config.AllMissions.Add(OneMissionTmp);

        // Id 6, the only STREET_RACE entry: "Position" with "=" signs, and the thresholds ordered
        // lowest first (star3 1, star2 2), the reverse of Id 1. opt1 is 1 and opt2 is 4.
        OneMissionTmp = new OneMission();
        OneMissionTmp.Id = 6;
        OneMissionTmp.Type = OneMission.STREET_RACE;
        OneMissionTmp.HasSB = false;
        OneMissionTmp.TypeSB = 0;
        OneMissionTmp.star3 = 1.0f;
        OneMissionTmp.star2 = 2.0f;
        OneMissionTmp.starsigne3 = "=";
        OneMissionTmp.starsigne2 = "=";
        OneMissionTmp.starmsg = "Position";
        OneMissionTmp.starunite = string.Empty;
        OneMissionTmp.opt1 = 1.0f;
        OneMissionTmp.opt2 = 4.0f;
        OneMissionTmp.line1 = "Street Racing";
        OneMissionTmp.line2 = "Get to the end.";
        OneMissionTmp.introCam1 = "- Get to the end.";
        OneMissionTmp.introCam2 = "- Beat the other racers.";
        OneMissionTmp.introCam3 = "- Arrest suspects.";
        Config.AllMissions.Add(OneMissionTmp);

        // Id 7, FALL_OR_NOT1: mixes signs, "=" with star3 0 and "<=" with star2 3, counting
        // animals hit. Id 19 uses the same star setup and differs in text and opt1 (48 here, 35
        // there).
        OneMissionTmp = new OneMission();
        OneMissionTmp.Id = 7;
        OneMissionTmp.Type = OneMission.FALL_OR_NOT1;
        OneMissionTmp.HasSB = false;
        OneMissionTmp.TypeSB = 0;
        OneMissionTmp.starsigne3 = "=";
        OneMissionTmp.starsigne2 = "<=";
        OneMissionTmp.star3 = 0.0f;
        OneMissionTmp.star2 = 3.0f;
        OneMissionTmp.starmsg = "Animals hit";
        OneMissionTmp.starunite = string.Empty;
        OneMissionTmp.line1 = "Avoid the Animals";
        OneMissionTmp.line2 = "Avoid the Animals";
        OneMissionTmp.introCam1 = "- Racers have escaped";
        OneMissionTmp.introCam2 = "- Find where they've gone";
        OneMissionTmp.introCam3 = "- Avoid wild animals";
        OneMissionTmp.opt1 = 48.0f;
        Config.AllMissions.Add(OneMissionTmp);

        // Id 8, second STICHING_OPERATION entry: same star rule as Id 5, with opt1 2.
        OneMissionTmp = new OneMission();
        OneMissionTmp.Id = 8;
        OneMissionTmp.Type = OneMission.STICHING_OPERATION;
        OneMissionTmp.HasSB = false;
        OneMissionTmp.TypeSB = 0;
        OneMissionTmp.star3 = 2.0f;
        OneMissionTmp.star2 = 1.0f;
        OneMissionTmp.starmsg = "Stars collected";
        OneMissionTmp.starunite = string.Empty;
        OneMissionTmp.starsigne2 = "=";
        OneMissionTmp.starsigne3 = "=";
        OneMissionTmp.line1 = "Destroy the racer.";
        OneMissionTmp.line2 = "Destroy the last racer!";
        OneMissionTmp.introCam1 = "- Speed cams found the racer";
        OneMissionTmp.introCam2 = "- Destroy the car.";
        OneMissionTmp.introCam3 = "- Don't fall behind!";
        OneMissionTmp.opt1 = 2f;
        Config.AllMissions.Add(OneMissionTmp);

        // Id 9, the only GUARD_DOG entry: sets star3 0 and star2 50 under "Time" but no sign
        // strings, so both signs keep the OneMission defaults. It also sets isGyrophare.
        OneMissionTmp = new OneMission();
        OneMissionTmp.Id = 9;
        OneMissionTmp.Type = OneMission.GUARD_DOG;
        OneMissionTmp.HasSB = false;
        OneMissionTmp.TypeSB = 0;
        OneMissionTmp.star3 = 0.0f;
        OneMissionTmp.star2 = 50f;
        OneMissionTmp.starmsg = "Time";
        OneMissionTmp.starunite = "sec";
        OneMissionTmp.line1 = "Chase the guard dogs.";
        OneMissionTmp.line2 = "Clear the property of dogs.";
        OneMissionTmp.introCam1 = "- Chase the dogs away";
        OneMissionTmp.introCam2 = "- Try not to hurt them";
        OneMissionTmp.introCam3 = "- Find the hideout.";
        OneMissionTmp.opt1 = 1.0f;
        OneMissionTmp.isGyrophare = true;
        Config.AllMissions.Add(OneMissionTmp);

        // Id 10, SPRINT1: star2 64 and opt1 1, shared with Id 22 among the SPRINT1 entries.
        OneMissionTmp = new OneMission();
        OneMissionTmp.Id = 10;
        OneMissionTmp.Type = OneMission.SPRINT1;
        OneMissionTmp.HasSB = false;
        OneMissionTmp.TypeSB = 0;
        OneMissionTmp.star2 = 64f;
        OneMissionTmp.starmsg = "Time";
        OneMissionTmp.starunite = "sec";
        OneMissionTmp.opt1 = 1f;
        OneMissionTmp.line1 = "Fast car, avoid the grass";
        OneMissionTmp.line2 = "Street Racers: Offroad";
        OneMissionTmp.introCam1 = "- Super tuned car (240km/h)";
        OneMissionTmp.introCam2 = "- Get there fast";
        OneMissionTmp.introCam3 = "- Don't touch the grass";
        Config.AllMissions.Add(OneMissionTmp);

        // Id 11, the only DODGE_THE_RACERS entry and the only entry that never assigns HasSB or
        // TypeSB, leaving both at the OneMission defaults. Every other entry sets them to false
        // and 0 explicitly.
        OneMissionTmp = new OneMission();
        OneMissionTmp.Id = 11;
        OneMissionTmp.Type = OneMission.DODGE_THE_RACERS;
        OneMissionTmp.star3 = 0.0f;
        OneMissionTmp.star2 = 2.0f;
        OneMissionTmp.starsigne3 = "=";
        OneMissionTmp.starsigne2 = "<=";
        OneMissionTmp.starmsg = "Crashes";
        OneMissionTmp.starunite = string.Empty;
        OneMissionTmp.opt1 = 0.0f;
        OneMissionTmp.opt2 = 3.0f;
        OneMissionTmp.line1 = "Find the race start";
        OneMissionTmp.line2 = "Dodge the cars";
        OneMissionTmp.introCam1 = "- Get to the race start";
        OneMissionTmp.introCam2 = "- Avoid the racers";
        OneMissionTmp.introCam3 = "- Don't fall!";
        OneMissionTmp.isGyrophare = true;
        Config.AllMissions.Add(OneMissionTmp);

        // Id 12, TAIL2: star3 3 and star2 2 with "=" signs, opt1 0, opt2 3, opt3 1 and
        // isGyrophare. Id 14 repeats every numeric value and flag and changes only the text.
        OneMissionTmp = new OneMission();
        OneMissionTmp.Id = 12;
        OneMissionTmp.Type = OneMission.TAIL2;
        OneMissionTmp.HasSB = false;
        OneMissionTmp.TypeSB = 0;
        OneMissionTmp.star3 = 3.0f;
        OneMissionTmp.star2 = 2.0f;
        OneMissionTmp.starsigne3 = "=";
        OneMissionTmp.starsigne2 = "=";
        OneMissionTmp.starmsg = "Crashes";
        OneMissionTmp.starunite = string.Empty;
        OneMissionTmp.opt1 = 0.0f;
        OneMissionTmp.opt2 = 3.0f;
        OneMissionTmp.opt3 = 1.0f;
        OneMissionTmp.line1 = "Smash the racers";
        OneMissionTmp.line2 = "Destroy the other racers";
        OneMissionTmp.introCam1 = "- Destroy the racers";
        OneMissionTmp.introCam2 = "- Ram them offroad";
        OneMissionTmp.introCam3 = "- Don't fall behind";
        OneMissionTmp.isGyrophare = true;
        Config.AllMissions.Add(OneMissionTmp);

        // Id 13, FOLLOW1: the same numbers as Id 3 with different text.
        OneMissionTmp = new OneMission();
        OneMissionTmp.Id = 13;
        OneMissionTmp.Type = OneMission.FOLLOW1;
        OneMissionTmp.HasSB = false;
        OneMissionTmp.TypeSB = 0;
        OneMissionTmp.star3 = 30.0f;
        OneMissionTmp.star2 = 45.0f;
        OneMissionTmp.starmsg = "Max Distance";
        OneMissionTmp.starunite = "m";
        OneMissionTmp.line1 = "Chopper Chase 2";
        OneMissionTmp.line2 = "Helicopter Support";
        OneMissionTmp.introCam1 = "- Provide ground support";
        OneMissionTmp.introCam2 = "- Follow the chopper";
        OneMissionTmp.introCam3 = "- Don't fall behind";
        OneMissionTmp.opt1 = 30.0f;
        OneMissionTmp.opt2 = 45.0f;
        Config.AllMissions.Add(OneMissionTmp);

        // Id 14, second TAIL2 entry, numerically identical to Id 12.
        OneMissionTmp = new OneMission();
        OneMissionTmp.Id = 14;
        OneMissionTmp.Type = OneMission.TAIL2;
        OneMissionTmp.HasSB = false;
        OneMissionTmp.TypeSB = 0;
        OneMissionTmp.star3 = 3.0f;
        OneMissionTmp.star2 = 2.0f;
        OneMissionTmp.starsigne3 = "=";
        OneMissionTmp.starsigne2 = "=";
        OneMissionTmp.starmsg = "Crashed";
        OneMissionTmp.starunite = string.Empty;
        OneMissionTmp.opt1 = 0.0f;
        OneMissionTmp.opt2 = 3.0f;
        OneMissionTmp.opt3 = 1.0f;
        OneMissionTmp.line1 = "Gangster Hideout";
        OneMissionTmp.line2 = "Hidout Chase";
        OneMissionTmp.introCam1 = "- Gangsters are escaping";
        OneMissionTmp.introCam2 = "- Ram them off the road!";
        OneMissionTmp.introCam3 = "- Don't fall behind";
        OneMissionTmp.isGyrophare = true;
        Config.AllMissions.Add(OneMissionTmp);

        // Id 15, last STICHING_OPERATION entry, with opt1 3.
        OneMissionTmp = new OneMission();
        OneMissionTmp.Id = 15;
        OneMissionTmp.Type = OneMission.STICHING_OPERATION;
        OneMissionTmp.HasSB = false;
        OneMissionTmp.TypeSB = 0;
        OneMissionTmp.star3 = 2.0f;
        OneMissionTmp.star2 = 1.0f;
        OneMissionTmp.starmsg = "Stars collected";
        OneMissionTmp.starunite = string.Empty;
        OneMissionTmp.starsigne2 = "=";
        OneMissionTmp.starsigne3 = "=";
        OneMissionTmp.line1 = "Gang member spotted.";
        OneMissionTmp.line2 = "Follow the gang memeber.";
        OneMissionTmp.introCam1 = "- Chase the gang member";
        OneMissionTmp.introCam2 = "- Ram them off the road";
        OneMissionTmp.introCam3 = "- Don't fall behind";
        OneMissionTmp.opt1 = 3f;
        Config.AllMissions.Add(OneMissionTmp);

        // Id 16, SPRINT1: star2 65 and opt1 0, matching Id 2 in opt1.
        OneMissionTmp = new OneMission();
        OneMissionTmp.Id = 16;
        OneMissionTmp.Type = OneMission.SPRINT1;
        OneMissionTmp.HasSB = false;
        OneMissionTmp.TypeSB = 0;
        OneMissionTmp.star2 = 65f;
        OneMissionTmp.starmsg = "Time";
        OneMissionTmp.starunite = "sec";
        OneMissionTmp.opt1 = 0f;
        OneMissionTmp.line1 = "New Intel!";
        OneMissionTmp.line2 = "Get to the gang boss.";
        OneMissionTmp.introCam1 = "-New intel on gang boss";
        OneMissionTmp.introCam2 = "- Get there fast";
        OneMissionTmp.introCam3 = "- Stay on course";
        Config.AllMissions.Add(OneMissionTmp);

        // Id 17, FOLLOW1 with isGyrophare and opt3 1. Here star2 and opt2 are 40 rather than the
        // 45 used by Ids 3, 13 and 23.
        OneMissionTmp = new OneMission();
        OneMissionTmp.Id = 17;
        OneMissionTmp.Type = OneMission.FOLLOW1;
        OneMissionTmp.HasSB = false;
        OneMissionTmp.TypeSB = 0;
        OneMissionTmp.star3 = 30.0f;
        OneMissionTmp.star2 = 40.0f;
        OneMissionTmp.starmsg = "Max Distance";
        OneMissionTmp.starunite = "m";
        OneMissionTmp.line1 = "Gang boss.";
        OneMissionTmp.line2 = "Tail the gang boss";
        OneMissionTmp.introCam1 = "- Follow the gang boss";
        OneMissionTmp.introCam2 = "- Don't hit them";
        OneMissionTmp.introCam3 = "- Don't fall behind";
        OneMissionTmp.opt1 = 30.0f;
        OneMissionTmp.opt2 = 40.0f;
        OneMissionTmp.isGyrophare = true;
        OneMissionTmp.opt3 = 1.0f;
        Config.AllMissions.Add(OneMissionTmp);

        // Id 18, OBSTACLE_COURSE1: uses the same star rule as the STICHING_OPERATION entries (2
        // and 1 with "=") but sets no opt fields. Id 24, the other entry of this type, is set up
        // the same way.
        OneMissionTmp = new OneMission();
        OneMissionTmp.Id = 18;
        OneMissionTmp.Type = OneMission.OBSTACLE_COURSE1;
        OneMissionTmp.HasSB = false;
        OneMissionTmp.TypeSB = 0;
        OneMissionTmp.star3 = 2.0f;
        OneMissionTmp.star2 = 1.0f;
        OneMissionTmp.starmsg = "Stars collected";
        OneMissionTmp.starsigne3 = "=";
        OneMissionTmp.starsigne2 = "=";
        OneMissionTmp.starunite = string.Empty;
        OneMissionTmp.line1 = "Smuggler's Stash";
        OneMissionTmp.line2 = "Find the smuggler's stash.";
        OneMissionTmp.introCam1 = "- Follow the course";
        OneMissionTmp.introCam2 = "- Find the hiding spot";
        OneMissionTmp.introCam3 = "- Try not to fall!";
        Config.AllMissions.Add(OneMissionTmp);

        // Id 19, FALL_OR_NOT1: same star rule as Id 7, with opt1 35.
        OneMissionTmp = new OneMission();
        OneMissionTmp.Id = 19;
        OneMissionTmp.Type = OneMission.FALL_OR_NOT1;
        OneMissionTmp.HasSB = false;
        OneMissionTmp.TypeSB = 0;
        OneMissionTmp.starsigne3 = "=";
        OneMissionTmp.starsigne2 = "<=";
        OneMissionTmp.star3 = 0.0f;
        OneMissionTmp.star2 = 3.0f;
        OneMissionTmp.starmsg = "Animals hit";
        OneMissionTmp.starunite = string.Empty;
        OneMissionTmp.line1 = "Avoid Animals";
        OneMissionTmp.line2 = "Don't hit the wild animals.";
        OneMissionTmp.introCam1 = "- Head to the airport";
        OneMissionTmp.introCam2 = "- Try to be fast";
        OneMissionTmp.introCam3 = "- Don't hit the animals";
        OneMissionTmp.opt1 = 35.0f;
        Config.AllMissions.Add(OneMissionTmp);

        // Id 20, second INITIAL_RESPONDER entry: same sign strings as Id 1 but with thresholds
        // doubled, 20 and 10 instead of 10 and 5. opt1 is 96 against Id 1's 40, and unlike Id 1 it
        // leaves opt2 unset.
        OneMissionTmp = new OneMission();
        OneMissionTmp.Id = 20;
        OneMissionTmp.Type = OneMission.INITIAL_RESPONDER;
        OneMissionTmp.HasSB = false;
        OneMissionTmp.TypeSB = 0;
        OneMissionTmp.star3 = 20.0f;
        OneMissionTmp.star2 = 10.0f;
        OneMissionTmp.starsigne3 = ">";
        OneMissionTmp.starsigne2 = ">";
        OneMissionTmp.starmsg = "Timeleft";
        OneMissionTmp.starunite = "sec";
        OneMissionTmp.line1 = "Plane Crash";
        OneMissionTmp.line2 = "Help the victims";
        OneMissionTmp.introCam1 = "- Get to the airport";
        OneMissionTmp.introCam2 = "- Help the victims";
        OneMissionTmp.introCam3 = "- Get there fast!";
        OneMissionTmp.opt1 = 96.0f;
        OneMissionTmp.isGyrophare = true;
        Config.AllMissions.Add(OneMissionTmp);

        // Id 21, FOLLOW1 with isGyrophare and opt3 1, numerically the same as Id 17.
        OneMissionTmp = new OneMission();
        OneMissionTmp.Id = 21;
        OneMissionTmp.Type = OneMission.FOLLOW1;
        OneMissionTmp.HasSB = false;
        OneMissionTmp.TypeSB = 0;
        OneMissionTmp.star3 = 30.0f;
        OneMissionTmp.star2 = 40.0f;
        OneMissionTmp.starmsg = "Max Distance";
        OneMissionTmp.starunite = "m";
        OneMissionTmp.line1 = "Ambulance escort";
        OneMissionTmp.line2 = "Escort the ambulance!";
        OneMissionTmp.introCam1 = "- Follow the ambulance";
        OneMissionTmp.introCam2 = "- Do not hit it.";
        OneMissionTmp.introCam3 = "- Don't fall behind";
        OneMissionTmp.opt1 = 30.0f;
        OneMissionTmp.opt2 = 40.0f;
        OneMissionTmp.isGyrophare = true;
        OneMissionTmp.opt3 = 1.0f;
        Config.AllMissions.Add(OneMissionTmp);

        // Id 22, SPRINT1: opt1 1 like Id 10, and star2 45 like Id 2.
        OneMissionTmp = new OneMission();
        OneMissionTmp.Id = 22;
        OneMissionTmp.Type = OneMission.SPRINT1;
        OneMissionTmp.HasSB = false;
        OneMissionTmp.TypeSB = 0;
        OneMissionTmp.star2 = 45.0f;
        OneMissionTmp.starmsg = "Time";
        OneMissionTmp.starunite = "sec";
        OneMissionTmp.opt1 = 1f;
        OneMissionTmp.line1 = "High Speed 2";
        OneMissionTmp.line2 = "Don't touch the grass!";
        OneMissionTmp.introCam1 = "- Get to the helipad";
        OneMissionTmp.introCam2 = "- Tuned car - 240km/h";
        OneMissionTmp.introCam3 = "- Avoid the grass!";
        Config.AllMissions.Add(OneMissionTmp);

        // Id 23, FOLLOW1: matches Ids 3 and 13 in every number and has no isGyrophare.
        OneMissionTmp = new OneMission();
        OneMissionTmp.Id = 23;
        OneMissionTmp.Type = OneMission.FOLLOW1;
        OneMissionTmp.HasSB = false;
        OneMissionTmp.TypeSB = 0;
        OneMissionTmp.star3 = 30.0f;
        OneMissionTmp.star2 = 45.0f;
        OneMissionTmp.starmsg = "Max Distance";
        OneMissionTmp.starunite = "m";
        OneMissionTmp.line1 = "Chopper Escort";
        OneMissionTmp.line2 = "Follow the chopper!";
        OneMissionTmp.introCam1 = "- Follow the chopper";
        OneMissionTmp.introCam2 = "- Try to stay close";
        OneMissionTmp.introCam3 = "- Don't fall behind!";
        OneMissionTmp.opt1 = 30.0f;
        OneMissionTmp.opt2 = 45.0f;
        Config.AllMissions.Add(OneMissionTmp);

        // Id 24, last entry, at list position 23. Config.AllMissions.Count therefore ends at 24,
        // which is the length ManageMission gives tabStar.
        OneMissionTmp = new OneMission();
        OneMissionTmp.Id = 24;
        OneMissionTmp.Type = OneMission.OBSTACLE_COURSE1;
        OneMissionTmp.HasSB = false;
        OneMissionTmp.TypeSB = 0;
        OneMissionTmp.star3 = 2.0f;
        OneMissionTmp.star2 = 1.0f;
        OneMissionTmp.starmsg = "Stars collected";
        OneMissionTmp.starsigne3 = "=";
        OneMissionTmp.starsigne2 = "=";
        OneMissionTmp.starunite = string.Empty;
        OneMissionTmp.line1 = "Obstacle Course 2";
        OneMissionTmp.line2 = "Secret Mission!";
        OneMissionTmp.introCam1 = "- Get the stars";
        OneMissionTmp.introCam2 = "- Finish the course";
        OneMissionTmp.introCam3 = "- Don't fall!";
        Config.AllMissions.Add(OneMissionTmp);
    }
}

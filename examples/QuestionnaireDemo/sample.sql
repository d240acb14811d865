-- A small sample questionnaire for the example: one ZYB page with a module, a group, one item of
-- each type with its options, the zyb_zys table, a group outside the module, and registration 1001
-- (customer 501) with its occupational data and the code names it refers to.
insert into q_page (id, name, code, state, sort) values ('SAMPLE', '职业健康检查问卷', 'ZYB', 1, 0);

insert into q_module (id, pageid, name, code, state, sort) values ('M_BASE', 'SAMPLE', '基本情况', 'M_BASE', 1, 1);

insert into q_group (id, pageid, moduleid, name, code, state, sort) values
    ('G_HISTORY', 'SAMPLE', 'M_BASE', '职业史及症状', 'G_HISTORY', 1, 2),
    ('G_SIGN', 'SAMPLE', null, '检查结论', 'G_SIGN', 1, 3);

insert into q_item (id, pageid, moduleid, groupid, name, type, code, value, state, sort, titleinoneline, elementalign) values
    ('I_DESC', 'SAMPLE', 'M_BASE', 'G_HISTORY', '请如实填写以下内容', 'desc', 'I_DESC', null, 1, 10, 0, 1),
    ('I_YEARS', 'SAMPLE', 'M_BASE', 'G_HISTORY', '总工龄(年)', 'text', 'I_YEARS', 'kh_client_zyb.workyears', 1, 11, 0, 1),
    ('I_HARMYEARS', 'SAMPLE', 'M_BASE', 'G_HISTORY', '接害工龄(年)', 'text', 'I_HARMYEARS', 'kh_client_zyb.harmfulyears', 1, 12, 0, 1),
    ('I_TYPE', 'SAMPLE', 'M_BASE', 'G_HISTORY', '工种', 'text', 'I_TYPE', 'kh_client_zyb.workertype', 1, 13, 0, 1),
    ('I_FACTORS', 'SAMPLE', 'M_BASE', 'G_HISTORY', '危害因素', 'text', 'I_FACTORS', 'kh_client_zyb.harmfulfactors', 1, 14, 0, 1),
    ('I_HISTORY', 'SAMPLE', 'M_BASE', 'G_HISTORY', '既往病史', 'richtext', 'I_HISTORY', null, 1, 15, 1, 1),
    ('I_SMOKE', 'SAMPLE', 'M_BASE', 'G_HISTORY', '是否吸烟', 'radio', 'I_SMOKE', null, 1, 16, 0, 1),
    ('I_SYMPTOM', 'SAMPLE', 'M_BASE', 'G_HISTORY', '自觉症状', 'check', 'I_SYMPTOM', null, 1, 17, 0, 1),
    ('I_BLOOD', 'SAMPLE', 'M_BASE', 'G_HISTORY', '血型', 'combox', 'I_BLOOD', null, 1, 18, 0, 1),
    ('I_PROTECT', 'SAMPLE', 'M_BASE', 'G_HISTORY', '防护用品', 'comCheckbox', 'I_PROTECT', null, 1, 19, 0, 1),
    ('I_ZYS', 'SAMPLE', 'M_BASE', 'G_HISTORY', '职业史', 'table', 'zyb_zys', 'zyb_zys.table', 1, 20, 1, 1),
    ('I_DOCTOR', 'SAMPLE', null, 'G_SIGN', '医生签名', 'text', 'I_DOCTOR', null, 1, 21, 0, 1);

insert into q_element (id, pageid, itemid, name, code, value, state, sort) values
    ('E_SMOKE_Y', 'SAMPLE', 'I_SMOKE', '是', 'E_SMOKE_Y', null, 1, 30),
    ('E_SMOKE_N', 'SAMPLE', 'I_SMOKE', '否', 'E_SMOKE_N', null, 1, 31),
    ('E_SMOKE_Q', 'SAMPLE', 'I_SMOKE', '已戒', 'E_SMOKE_Q', null, 1, 32),
    ('E_SYM_1', 'SAMPLE', 'I_SYMPTOM', '头痛', 'E_SYM_1', null, 1, 33),
    ('E_SYM_2', 'SAMPLE', 'I_SYMPTOM', '头晕', 'E_SYM_2', null, 1, 34),
    ('E_SYM_3', 'SAMPLE', 'I_SYMPTOM', '咳嗽', 'E_SYM_3', null, 1, 35),
    ('E_SYM_4', 'SAMPLE', 'I_SYMPTOM', '胸闷', 'E_SYM_4', null, 1, 36),
    ('E_BLOOD_A', 'SAMPLE', 'I_BLOOD', 'A型', 'E_BLOOD_A', null, 1, 37),
    ('E_BLOOD_B', 'SAMPLE', 'I_BLOOD', 'B型', 'E_BLOOD_B', null, 1, 38),
    ('E_BLOOD_O', 'SAMPLE', 'I_BLOOD', 'O型', 'E_BLOOD_O', null, 1, 39),
    ('E_PRO_1', 'SAMPLE', 'I_PROTECT', '口罩', 'E_PRO_1', null, 1, 40),
    ('E_PRO_2', 'SAMPLE', 'I_PROTECT', '耳塞', 'E_PRO_2', null, 1, 41),
    ('E_PRO_3', 'SAMPLE', 'I_PROTECT', '手套', 'E_PRO_3', null, 1, 42),
    ('E_ZYS_DATE', 'SAMPLE', 'I_ZYS', '起止时间', 'E_ZYS_DATE', 'control.btnEdit_date', 1, 43),
    ('E_ZYS_UNIT', 'SAMPLE', 'I_ZYS', '工作单位', 'E_ZYS_UNIT', 'sql.groupName', 1, 44),
    ('E_ZYS_SHOP', 'SAMPLE', 'I_ZYS', '车间', 'E_ZYS_SHOP', 'control.combox_workShop', 1, 45),
    ('E_ZYS_TYPE', 'SAMPLE', 'I_ZYS', '工种', 'E_ZYS_TYPE', 'control.comboxCanEdit_workerType', 1, 46),
    ('E_ZYS_YEARS', 'SAMPLE', 'I_ZYS', '接害工龄', 'E_ZYS_YEARS', 'kh_client_zyb.harmfulyears', 1, 47),
    ('E_ZYS_PROTECT', 'SAMPLE', 'I_ZYS', '防护措施', 'E_ZYS_PROTECT', 'control.comboxCanEdit_HaveOrNo', 1, 48);

insert into wz_zdb (wz_zdb_id, wz_zdflb_id, name) values
    ('1', 10001, '电焊工'), ('2', 10001, '钳工'),
    ('1', 10002, '一车间'), ('2', 10002, '二车间'),
    ('1', 10003, '机械制造'),
    ('1', 10004, '噪声'), ('2', 10004, '电焊烟尘'), ('3', 10004, '粉尘');

insert into kh_client_zyb (regid, workyears, harmfulyears, workertype, workshop, industrytype, harmfulfactors)
values (1001, '8', '5', '1', '2', '1', '1;2');

insert into kh_group (group_id, group_name) values (1, '红星机械厂');
insert into kh_reg_group (regid, group_id) values (1001, 1);
